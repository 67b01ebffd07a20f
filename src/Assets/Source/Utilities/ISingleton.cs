namespace Assets.Source.Utilities
{
    /// <summary>
    /// Keeps a single static instance of the implementer.
    /// </summary>
    public interface ISingleton
    {
        void singleton();
    }
}
