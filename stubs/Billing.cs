// Stand-in for Xamarin.InAppBilling (Google Play in-app billing), which cannot be had on this
// host: only the members that src/Activity1.cs and src/Resource.Designer.cs use. The inventory
// answers one product for each id asked; a purchase always ends unpaid (the purchase flow returns
// Result.Canceled); purchases waiting to be consumed are only those a test adds itself.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;

namespace Xamarin.InAppBilling
{
    public partial class Resource
    {
        public partial class String
        {
            public static int library_name;
        }
    }

    public static class ItemType
    {
        public const string InAppProduct = "inapp";
    }

    public class Product
    {
        public string ProductId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Price { get; set; }
        public string Price_Currency_Code { get; set; }
    }

    public class Purchase
    {
        public string ProductId { get; set; }
    }

    public class InAppBillingHandler
    {
        const int PurchaseRequestCode = 1001;

        /// <summary>Purchases not yet consumed. Nothing is ever paid here, so only tests add to it.</summary>
        internal static readonly List<Purchase> unconsumedPurchases = new List<Purchase>();

        readonly Activity activity;

        internal InAppBillingHandler(Activity activity)
        {
            this.activity = activity;
        }

        public Task<IList<Product>> QueryInventoryAsync(IList<string> skuList, string itemType)
        {
            IList<Product> products = new List<Product>();
            foreach (string sku in skuList)
            {
                products.Add(new Product { ProductId = sku, Title = sku, Description = sku, Price = "1.00", Price_Currency_Code = "EUR" });
            }
            return Task.FromResult(products);
        }

        public void BuyProduct(Product product)
        {
            activity.DeliverResult(PurchaseRequestCode, Result.Canceled, null);
        }

        public void HandleActivityResult(int requestCode, Result resultCode, Android.Content.Intent data) { }

        public IList<Purchase> GetPurchases(string itemType)
        {
            return new List<Purchase>(unconsumedPurchases);
        }

        public bool ConsumePurchase(Purchase purchase)
        {
            return unconsumedPurchases.Remove(purchase);
        }
    }

    public class InAppBillingServiceConnection
    {
        readonly Activity activity;

        public InAppBillingServiceConnection(Activity activity, string publicKey)
        {
            this.activity = activity;
        }

        public event Action OnConnected;

        public bool Connected { get; private set; }

        public InAppBillingHandler BillingHandler { get; private set; }

        public void Connect()
        {
            BillingHandler = new InAppBillingHandler(activity);
            Connected = true;
            OnConnected?.Invoke();
        }

        public void Disconnect()
        {
            Connected = false;
        }
    }
}
