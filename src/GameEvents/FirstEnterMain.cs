/*
 * Event class with no fields; listeners react to its type alone.
 */
namespace GameEvents
{
  public class FirstEnterMain : FennoDorEventBase<FirstEnterMain>
  {
  }
}
