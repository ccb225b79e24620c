namespace TaldaVel
{
    /// <summary>
    /// An animation the animation player starts after delayTime and finishes after animTime.
    /// </summary>
    public interface IEraseAnim
    {
        float delayTime { get; }
        float animTime { get; }
        void Play();
        void OnEnd();
    }
}
