using System;

namespace PianoApp.Services
{
    /// <summary>
    /// A purchased or restored product, and the transaction that brought it.
    /// </summary>
    public class PurchaseEventArgs : EventArgs
    {
        public string ProductId { get; set; }

        public string TransactionId { get; set; }
    }
}
