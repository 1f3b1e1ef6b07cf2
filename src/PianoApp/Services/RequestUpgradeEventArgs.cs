using System;

namespace PianoApp.Services
{
    /// <summary>
    /// Lets a subscriber ask the user and then run Purchase or Cancel, while the raiser decides
    /// what each does.
    /// </summary>
    public class RequestUpgradeEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RequestUpgradeEventArgs"/> class.
        /// </summary>
        public RequestUpgradeEventArgs(Action purchase, Action cancel)
        {
            // Stored as given; null actions are not rejected.
            this.Purchase = purchase;
            this.Cancel = cancel;
        }

        /// <summary>
        /// Gets purchase action.
        /// </summary>
        /// <value>
        /// The action for purchasing the upgrade.
        /// </value>
        public Action Purchase { get; }

        /// <summary>
        /// Gets the cancel action.
        /// </summary>
        /// <value>
        /// The action for cancelling the upgrade.
        /// </value>
        public Action Cancel { get; }
    }
}
