using System;

namespace PianoApp.Services
{
    /// <summary>
    /// A failed purchase, with the message its error code maps to.
    /// </summary>
    public class PurchaseErrorEventArgs : EventArgs
    {
        public PurchaseErrorEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }
}
