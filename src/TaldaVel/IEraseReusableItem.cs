namespace TaldaVel
{
    /// <summary>
    /// A pooled object; Reuse puts it back in its freshly constructed state.
    /// </summary>
    public interface IEraseReusableItem
    {
        void Reuse();
    }
}
