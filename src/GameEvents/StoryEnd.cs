/*
 * Event carrying a story id; Create takes a base-made instance and sets the id.
 */
namespace GameEvents
{
  public class StoryEnd : FennoDorEventBase<StoryEnd>
  {
    public string storyId;
    
    static public StoryEnd Create(string id)
    {
      var instance = FennoDorEventBase<StoryEnd>.Create();
      instance.storyId = id;
      return instance;
    }
  }
}
