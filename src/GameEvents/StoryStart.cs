/*
 * Event holding a story id; Create takes a base-made instance and sets its id.
 */
namespace GameEvents
{
  public class StoryStart : FennoDorEventBase<StoryStart>
  {
    public string storyId;
    
    static public StoryStart Create(string id)
    {
      var instance = FennoDorEventBase<StoryStart>.Create();
      instance.storyId = id;
      return instance;
    }
  }
}
