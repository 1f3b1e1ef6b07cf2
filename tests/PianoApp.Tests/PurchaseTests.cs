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
        const string Pro = PurchaseManager.Professional_InAppProductId;

        [Fact]
        public void FreshRun_IsUnpaid_AndRestoringFindsNothing()
        {
            var manager = PurchaseManager.SharedManager;
            var events = 0;
            EventHandler count = (s, e) => events++;
            manager.Purchased += count;
            manager.Restored += count;
            manager.Failed += count;
            manager.StartObserving();
            try
            {
                Assert.False(manager.CanMakePayments);
                Assert.False(manager.IsProfessional);

                manager.RestoreTransactions();
                Assert.Equal(0, events);
                Assert.False(manager.IsProfessional);
            }
            finally
            {
                manager.StopObserving();
                manager.Purchased -= count;
                manager.Restored -= count;
                manager.Failed -= count;
            }
        }

        [Fact]
        public void TransactionOutcomes_MarkTheProduct_AndRaiseTheirEvents()
        {
            var manager = PurchaseManager.SharedManager;
            var date = new DateTime(2024, 3, 1, 12, 0, 0);
            var purchased = new List<PurchaseEventArgs>();
            var restored = new List<PurchaseEventArgs>();
            var failed = new List<string>();
            EventHandler onPurchased = (s, e) => purchased.Add((PurchaseEventArgs)e);
            EventHandler onRestored = (s, e) => restored.Add((PurchaseEventArgs)e);
            EventHandler onFailed = (s, e) => failed.Add(((PurchaseErrorEventArgs)e).Message);
            manager.Purchased += onPurchased;
            manager.Restored += onRestored;
            manager.Failed += onFailed;
            try
            {
                manager.UpdatedTransactions(SKPaymentQueue.DefaultQueue, new[] {
                    new SKPaymentTransaction(SKPaymentTransactionState.Purchased, Pro, date) });
                Assert.True(manager.IsProfessional);
                var bought = Assert.Single(purchased);
                Assert.Equal((Pro, date.ToString()), (bought.ProductId, bought.TransactionId));

                manager.UpdatedTransactions(SKPaymentQueue.DefaultQueue, new[] {
                    new SKPaymentTransaction(SKPaymentTransactionState.Restored, Pro, date),
                    new SKPaymentTransaction(SKPaymentTransactionState.Failed, Pro, date, new NSError("SKErrorDomain", (long)SKError.PaymentCancelled)),
                    new SKPaymentTransaction(SKPaymentTransactionState.Failed, Pro, date, new NSError("SKErrorDomain", 99)) });
                Assert.Equal(Pro, Assert.Single(restored).ProductId);
                Assert.Equal(new[] { "Purchase cancelled", "Unknown" }, failed);
                Assert.Single(purchased);
            }
            finally
            {
                NSUserDefaults.StandardUserDefaults.SetBool(false, Pro);
                manager.Purchased -= onPurchased;
                manager.Restored -= onRestored;
                manager.Failed -= onFailed;
            }
        }
    }
}
