namespace Assets.Source.Utilities
{
    /// <summary>
    /// Subscribes to and unsubscribes from the static events the implementer listens to.
    /// </summary>
    public interface IMessaging
    {
        void subscribe();

        void unsubscribe();
    }
}
