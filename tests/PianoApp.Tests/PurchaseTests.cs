/*
 * Drives the process-wide PurchaseManager singleton and checks its state and the events it raises.
 * Watch hooks one handler onto each of the Purchased, Restored and Failed events and writes every
 * event as a text line. Transactions are fed straight into UpdatedTransactions, as the payment
 * queue would deliver them. Each test undoes its changes to shared state in a finally block.
 */
using System;
using System.Collections.Generic;
using Foundation;
using PianoApp.iOS.Services;
using PianoApp.Services;
using StoreKit;
using Xunit;

namespace PianoApp.Tests
{
    public class PurchaseTests
    {
        /// <summary>
        /// The product id is also the user-defaults key that is cleared after the transaction test.
        /// </summary>
        const string Pro = PurchaseManager.Professional_InAppProductId;

        /// <summary>Writes each event of the shared manager as a line until the returned action unsubscribes.</summary>
        static Action Watch(List<string> events)
        {
            var manager = PurchaseManager.SharedManager;
            // The handlers cast the event args to the purchase types, so an event raised with
            // other args would throw inside the handler.
            EventHandler purchased = (s, e) => events.Add("Purchased " + ((PurchaseEventArgs)e).ProductId + " " + ((PurchaseEventArgs)e).TransactionId);
            EventHandler restored = (s, e) => events.Add("Restored " + ((PurchaseEventArgs)e).ProductId);
            EventHandler failed = (s, e) => events.Add("Failed " + ((PurchaseErrorEventArgs)e).Message);
            manager.Purchased += purchased;
            manager.Restored += restored;
            manager.Failed += failed;
            // The returned action removes the same delegate instances it added. Removing newly
            // made lambdas would leave the handlers attached.
            return () => { manager.Purchased -= purchased; manager.Restored -= restored; manager.Failed -= failed; };
        }

        [Fact]
        public void FreshRun_IsUnpaid_AndRestoringFindsNothing()
        {
            var manager = PurchaseManager.SharedManager;
            var events = new List<string>();
            var unwatch = Watch(events);
            // Observing starts before the restore and stops in the finally block, so the manager
            // is never left observing.
            manager.StartObserving();
            try
            {
                Assert.False(manager.CanMakePayments);
                Assert.False(manager.IsProfessional);
                manager.RestoreTransactions();
                // On a fresh run the restore finds no transactions, so no event is raised.
                Assert.Empty(events);
                Assert.False(manager.IsProfessional);
            }
            finally
            {
                manager.StopObserving();
                unwatch();
            }
        }

        [Fact]
        public void TransactionOutcomes_MarkTheProduct_AndRaiseTheirEvents()
        {
            var manager = PurchaseManager.SharedManager;
            var date = new DateTime(2024, 3, 1, 12, 0, 0);
            var events = new List<string>();
            var unwatch = Watch(events);
            try
            {
                manager.UpdatedTransactions(SKPaymentQueue.DefaultQueue, new[] {
                    new SKPaymentTransaction(SKPaymentTransactionState.Purchased, Pro, date) });
                // A Purchased transaction for the product alone is enough to make the manager
                // report professional.
                Assert.True(manager.IsProfessional);

                // This single batch holds a restore, a cancelled payment and a failure with the
                // unlisted error code 99.
                manager.UpdatedTransactions(SKPaymentQueue.DefaultQueue, new[] {
                    new SKPaymentTransaction(SKPaymentTransactionState.Restored, Pro, date),
                    new SKPaymentTransaction(SKPaymentTransactionState.Failed, Pro, date, new NSError("SKErrorDomain", (long)SKError.PaymentCancelled)),
                    new SKPaymentTransaction(SKPaymentTransactionState.Failed, Pro, date, new NSError("SKErrorDomain", 99)) });
                // The purchase line's transaction id prints exactly as date does. The cancellation
                // code maps to "Purchase cancelled", and code 99 falls back to "Unknown".
                Assert.Equal(new[] { "Purchased " + Pro + " " + date, "Restored " + Pro, "Failed Purchase cancelled", "Failed Unknown" }, events);
            }
            finally
            {
                // Clears the flag stored under the product id, so a later test again starts
                // unpaid.
                NSUserDefaults.StandardUserDefaults.SetBool(false, Pro);
                unwatch();
            }
        }
    }
}
