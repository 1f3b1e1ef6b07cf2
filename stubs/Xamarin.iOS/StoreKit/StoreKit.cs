// Stand-in for Xamarin.iOS StoreKit: a store that answers unpaid (payments not allowed, no product known, nothing to restore).
using System;
using System.Collections.Generic;
using System.Linq;
using Foundation;

namespace StoreKit
{
	public enum SKPaymentTransactionState
	{
		Purchasing,
		Purchased,
		Failed,
		Restored,
		Deferred
	}

	public enum SKError
	{
		Unknown,
		ClientInvalid,
		PaymentCancelled,
		PaymentInvalid,
		PaymentNotAllowed,
		StoreProductNotAvailable,
		CloudServicePermissionDenied,
		CloudServiceNetworkConnectionFailed
	}

	public class SKProduct : NSObject
	{
		public SKProduct (string productIdentifier, NSDecimalNumber price)
		{
			ProductIdentifier = productIdentifier;
			Price = price;
		}

		public string ProductIdentifier { get; }

		public NSDecimalNumber Price { get; }
	}

	public class SKPayment : NSObject
	{
		public string ProductIdentifier { get; private set; }

		public static SKPayment CreateFrom (SKProduct product) => new SKPayment { ProductIdentifier = product.ProductIdentifier };

		internal static SKPayment CreateFrom (string productIdentifier) => new SKPayment { ProductIdentifier = productIdentifier };
	}

	public class SKPaymentTransaction : NSObject
	{
		/// <summary>A transaction as the store reports it to the queue's observers.</summary>
		public SKPaymentTransaction (SKPaymentTransactionState state, string productIdentifier, DateTime transactionDate, NSError error = null)
		{
			TransactionState = state;
			Payment = SKPayment.CreateFrom (productIdentifier);
			TransactionDate = transactionDate;
			Error = error;
		}

		public SKPaymentTransactionState TransactionState { get; }

		public SKPayment Payment { get; }

		public DateTime TransactionDate { get; }

		public NSError Error { get; }
	}

	public abstract class SKPaymentTransactionObserver : NSObject
	{
		public abstract void UpdatedTransactions (SKPaymentQueue queue, SKPaymentTransaction [] transactions);
	}

	public class SKPaymentQueue : NSObject
	{
		readonly List<SKPaymentTransactionObserver> observers = new List<SKPaymentTransactionObserver> ();
		readonly List<SKPaymentTransaction> transactions = new List<SKPaymentTransaction> ();

		public static SKPaymentQueue DefaultQueue { get; } = new SKPaymentQueue ();

		/// <summary>Payments are not allowed on this device.</summary>
		public static bool CanMakePayments => false;

		/// <summary>The transactions in the queue that are not finished.</summary>
		public SKPaymentTransaction [] Transactions {
			get {
				lock (transactions)
					return transactions.ToArray ();
			}
		}

		public void AddTransactionObserver (SKPaymentTransactionObserver observer)
		{
			lock (observers)
				if (!observers.Contains (observer))
					observers.Add (observer);
		}

		public void RemoveTransactionObserver (SKPaymentTransactionObserver observer)
		{
			lock (observers)
				observers.Remove (observer);
		}

		/// <summary>Queues a purchasing transaction for the payment; this store never completes it.</summary>
		public void AddPayment (SKPayment payment)
		{
			var transaction = new SKPaymentTransaction (SKPaymentTransactionState.Purchasing, payment.ProductIdentifier, DateTime.UtcNow);
			lock (transactions)
				transactions.Add (transaction);
			SKPaymentTransactionObserver [] notified;
			lock (observers)
				notified = observers.ToArray ();
			foreach (var observer in notified)
				observer.UpdatedTransactions (this, new [] { transaction });
		}

		public void FinishTransaction (SKPaymentTransaction transaction)
		{
			lock (transactions)
				transactions.Remove (transaction);
		}

		/// <summary>The store holds no purchase of this user, so there is nothing to restore and no observer is told of any.</summary>
		public void RestoreCompletedTransactions ()
		{
		}
	}

	public class SKProductsResponse : NSObject
	{
		internal SKProductsResponse (SKProduct [] products, string [] invalidProducts)
		{
			Products = products;
			InvalidProducts = invalidProducts;
		}

		public SKProduct [] Products { get; }

		public string [] InvalidProducts { get; }
	}

	public interface ISKProductsRequestDelegate
	{
		void ReceivedResponse (SKProductsRequest request, SKProductsResponse response);
	}

	public abstract class SKRequest : NSObject
	{
		public abstract void Start ();
	}

	public class SKProductsRequest : SKRequest
	{
		readonly NSSet productIdentifiers;

		public SKProductsRequest (NSSet productIdentifiers)
		{
			this.productIdentifiers = productIdentifiers;
		}

		public ISKProductsRequestDelegate Delegate { get; set; }

		/// <summary>The store knows none of the products, so it answers every identifier as invalid.</summary>
		public override void Start ()
		{
			var response = new SKProductsResponse (new SKProduct [0], productIdentifiers.Items.ToArray ());
			Delegate?.ReceivedResponse (this, response);
		}
	}
}
