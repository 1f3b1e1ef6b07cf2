/*
 * A single shared StoreKit in-app purchase manager for iOS. After StartObserving, it receives
 * payment-queue updates and sorts each transaction into purchased, restored or failed handling.
 * For each of these it raises the matching event, finishes the transaction and resolves any
 * pending restore task. A purchase is stored as a boolean in the standard user defaults under its
 * product id, and IsProfessional reads that value back. Product lookups start in RequestProducts,
 * and their task is completed by the request delegate callbacks.
 */
using System;
using System.Threading.Tasks;
using Foundation;
using StoreKit;
using PianoApp.Services;

namespace PianoApp.iOS.Services
{
    public sealed class PurchaseManager : SKPaymentTransactionObserver, ISKProductsRequestDelegate, IPurchaseManager
    {
        /// <summary>
        /// Set once by the static constructor. The private constructor leaves no other way to
        /// create an instance.
        /// </summary>
        private static readonly PurchaseManager instance;

        /// <summary>
        /// RequestProducts replaces this source on every call, so the delegate callbacks only
        /// complete the newest lookup's task.
        /// </summary>
        private TaskCompletionSource<SKProduct[]> requestCompletionSource;
        /// <summary>
        /// Created by RestoreTransactions. It resolves to true on a purchase or restore, and to
        /// false on a failure or when a later restore replaces it.
        /// </summary>
        private TaskCompletionSource<bool> purchaseCompletionSource;

        private EventHandler<RequestUpgradeEventArgs> requestUpgrade;

        /// <summary>
        /// Serves both as the store product id and as the user-defaults key read by IsProfessional.
        /// </summary>
        public const string Professional_InAppProductId = "de.solranex.visualpiano.professional";

        private PurchaseManager()
        {
        }

        public event EventHandler Purchased;
        public event EventHandler Restored;
        public event EventHandler Failed;
        public event EventHandler<RequestUpgradeEventArgs> RequestUpgrade
        {
            add
            {
                requestUpgrade += value;
            }

            remove
            {
                // Reads the current handlers into a local copy and returns when none are attached.
                var del = requestUpgrade;
                var invokes = del?.GetInvocationList();

                if (invokes == null)
                {
                    return;
                }

                for (int i = 0; i < invokes.Length; i++)
                {
                    // Delegate equality matches the same target and method, and only the first
                    // match is removed.
                    if (invokes[i] == value)
                    {
                        requestUpgrade -= value;
                        break;
                    }
                }
            }
        }

        public static PurchaseManager SharedManager => instance;

        public bool CanMakePayments => SKPaymentQueue.CanMakePayments;
        public bool IsProfessional => NSUserDefaults.StandardUserDefaults.BoolForKey(Professional_InAppProductId);

        /// <summary>
        /// Must be called before the queue delivers transactions to UpdatedTransactions.
        /// StopObserving detaches this observer again.
        /// </summary>
        public void StartObserving()
        {
            SKPaymentQueue.DefaultQueue.AddTransactionObserver(this);
        }

        public void StopObserving()
        {
            SKPaymentQueue.DefaultQueue.RemoveTransactionObserver(this);
        }

        // SKPaymentTransactionObserver

        public override void UpdatedTransactions(SKPaymentQueue queue, SKPaymentTransaction[] transactions)
        {
            // Other states, such as purchasing or deferred, match no case and are neither finished
            // nor reported here.
            foreach (var transaction in transactions)
            {
                switch (transaction.TransactionState)
                {
                    case SKPaymentTransactionState.Purchased:
                        OnPurchased(transaction);
                        break;

                    case SKPaymentTransactionState.Restored:
                        OnRestored(transaction);
                        break;

                    case SKPaymentTransactionState.Failed:
                        OnFailed(transaction);
                        break;
                }
            }
        }

        private void MarkAsPurchased(string productId)
        {
            var defaults = NSUserDefaults.StandardUserDefaults;
            // Synchronize writes the flag out right away, so IsProfessional sees it at once.
            defaults.SetBool(true, productId);
            defaults.Synchronize();
        }

        // SKRequestDelegate

        [Export("request:didFailWithError:")]
        public void RequestFailed(SKRequest request, NSError error)
        {
            // Only the error's localized description is kept. RequestProducts must already have
            // created requestCompletionSource.
            var exception = new Exception(error.LocalizedDescription);
            requestCompletionSource.TrySetException(exception);
        }

        [Export("requestDidFinish:")]
        public void RequestFinished(SKRequest request)
        {
            var productsRequest = request as SKProductsRequest;

            if (productsRequest != null)
            {
                return;
            }
        }

        // SKProductsRequestDelegate

        public void ReceivedResponse(SKProductsRequest request, SKProductsResponse response)
        {
            try
            {
                // Invalid ids are only logged. The task still completes with whatever valid
                // products came back.
                foreach (var invalidProductId in response.InvalidProducts)
                {
                    Console.WriteLine("[ERROR] Invalid ProductId: {0}", invalidProductId);
                }

                // TrySetResult does nothing if the task is already completed, for example by an
                // earlier failure.
                requestCompletionSource.TrySetResult(response.Products);
            }
            catch (Exception e)
            {
                // Only the message is carried over into a new exception.
                var exception = new Exception(e.Message);
                requestCompletionSource.TrySetException(exception);
            }
        }

        // Public Api

        public Task<SKProduct[]> RequestProducts(params string[] productIds)
        {
            requestCompletionSource = new TaskCompletionSource<SKProduct[]>();

            var request = new SKProductsRequest(new NSSet(productIds));
            // Setting the delegate routes ReceivedResponse and RequestFailed back to this
            // instance.
            request.Delegate = this;
            request.Start();

            return requestCompletionSource.Task;
        }

        public void RestoreTransactions()
        {
            // Resolves a still-pending earlier restore with false before replacing it, so code
            // awaiting it does not wait forever.
            purchaseCompletionSource?.TrySetResult(false);
            purchaseCompletionSource = new TaskCompletionSource<bool>();

            SKPaymentQueue.DefaultQueue.RestoreCompletedTransactions();
        }

        private void OnPurchased(SKPaymentTransaction transaction)
        {
            Console.WriteLine("On Purchased");
            MarkAsPurchased(transaction.Payment.ProductIdentifier);
            // The event's TransactionId holds the transaction date as a string.
            Purchased?.Invoke(this, new PurchaseEventArgs { ProductId = transaction.Payment.ProductIdentifier, TransactionId = transaction.TransactionDate.ToString() });
            // Finishing removes the transaction from the queue so it is not delivered again. The
            // purchase is recorded and announced before this step.
            SKPaymentQueue.DefaultQueue.FinishTransaction(transaction);
            purchaseCompletionSource?.TrySetResult(true);
        }

        private void OnRestored(SKPaymentTransaction transaction)
        {
            Console.WriteLine("IAP Restored:" +transaction.Payment.ProductIdentifier);

            Restored?.Invoke(this, new PurchaseEventArgs { ProductId = transaction.Payment.ProductIdentifier, TransactionId = transaction.TransactionDate.ToString() });

            SKPaymentQueue.DefaultQueue.FinishTransaction(transaction);
            purchaseCompletionSource?.TrySetResult(true);
        }

        private void OnFailed(SKPaymentTransaction transaction)
        {
            string message;

            // Maps the StoreKit error code to a short message. Any code not listed, including
            // Unknown, becomes "Unknown".
            switch (transaction.Error.Code)
            {
                case (long)SKError.PaymentCancelled:
                    message = "Purchase cancelled";
                    break;
                case (long)SKError.PaymentInvalid:
                    message = "Payment invalid";
                    break;
                case (long)SKError.PaymentNotAllowed:
                    message = "Payment not allowed";
                    break;
                case (long)SKError.ClientInvalid:
                    message = "Client invalid";
                    break;
                case (long)SKError.CloudServicePermissionDenied:
                    message = "Cloud service permission denied";
                    break;
                case (long)SKError.CloudServiceNetworkConnectionFailed:
                    message = "Cloud service network connection failed";
                    break;
                case (long)SKError.StoreProductNotAvailable:
                    message = "Store product not available";
                    break;
                case (long)SKError.Unknown:
                default:
                    message = "Unknown";
                    break;
            }

            Console.WriteLine("IAP Failed:" + message);

            Failed?.Invoke(this, new PurchaseErrorEventArgs(message));

            // Failed transactions are finished as well, so they leave the queue.
            SKPaymentQueue.DefaultQueue.FinishTransaction(transaction);
            purchaseCompletionSource?.TrySetResult(false);
        }

        /// <summary>
        /// Runs once, before the first access to the type, and creates the sole instance.
        /// </summary>
        static PurchaseManager()
        {
            instance = new PurchaseManager();
        }
    }
}
