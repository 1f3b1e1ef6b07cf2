using System;
using System.Threading.Tasks;
using StoreKit;

namespace PianoApp.Services
{
    /// <summary>
    /// The in-app purchases: the store's products, buying, restoring, and whether the professional product is owned.
    /// </summary>
    public interface IPurchaseManager
    {
        event EventHandler Purchased;

        event EventHandler Restored;

        event EventHandler Failed;

        event EventHandler<RequestUpgradeEventArgs> RequestUpgrade;

        bool CanMakePayments { get; }

        bool IsProfessional { get; }

        void StartObserving();

        void StopObserving();

        void RestoreTransactions();

        Task<SKProduct[]> RequestProducts(params string[] productIds);
    }
}
