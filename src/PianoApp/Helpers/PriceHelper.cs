using System.Linq;
using System.Threading.Tasks;

using Foundation;
using StoreKit;

using PianoApp.iOS.Services;

namespace PianoApp.Helpers
{
    /// <summary>
    /// Prices of the in-app products as the store answers for them. A product the store does not
    /// answer for has no price (null).
    /// </summary>
    public class PriceHelper
    {
        private SKProduct _proProduct;

        // No store id for the MIDI product is named in these files, so it is never requested and
        // has no price.
        private SKProduct _proMidiProduct;

        public NSDecimalNumber ProPrice => _proProduct?.Price;

        public NSDecimalNumber ProMidiPrice => _proMidiProduct?.Price;

        public async Task InitializePrices()
        {
            var products = await PurchaseManager.SharedManager.RequestProducts(PurchaseManager.Professional_InAppProductId);
            _proProduct = products.FirstOrDefault(p => p.ProductIdentifier == PurchaseManager.Professional_InAppProductId);
        }

        public void BuyProProduct()
        {
            SKPaymentQueue.DefaultQueue.AddPayment(SKPayment.CreateFrom(_proProduct));
        }

        public void BuyProMidi()
        {
            SKPaymentQueue.DefaultQueue.AddPayment(SKPayment.CreateFrom(_proMidiProduct));
        }
    }
}
