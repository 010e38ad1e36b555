namespace Renmevik.Component.TaggingSession
{
    //---------------------------------------------------------------------------------------

    partial class TaggingSessionClient : ITaggingSessionClient
    {
        /// <summary>
        /// Event fired on session closed
        /// </summary>
        public event SessionClosedHandler SessionClosed;

        /// <summary>
        /// Notification handling: session status change
        /// </summary>
        private void HandleSessionClosed()
        {
            // Session closure only raises SessionClosed; it does not change ConnectionState.
            NotifySessionClosed();
        }

        /// <summary>
        /// Notification helper method - Session status change
        /// </summary>
        private void NotifySessionClosed()
        {
            SessionClosed?.Invoke(this);
        }

        /// <summary>
        /// Event fired on session client list changed
        /// </summary>
        public event SessionClientsChangedHandler SessionClientsChanged;
    }
}
