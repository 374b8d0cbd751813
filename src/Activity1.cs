/*
 * Hosts the game in a full-screen Android activity and links it to interstitial ads and in-app
 * billing through callbacks that the game calls. OnCreate sets up the ad, the language, the game
 * view and the billing connection, and only then starts the game loop. The game decides when the
 * shop connects or disconnects, when an ad is shown, when the bars are hidden again and when the
 * app exits. Once billing connects, the product list is queried to rebuild the shop. Owned
 * purchases are then applied to the player data, consumed and saved. A purchase started by buyItem
 * comes back through OnActivityResult, which applies purchases again and hides the loading screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Gms.Ads;
using Microsoft.Xna.Framework;
using Xamarin.InAppBilling;
using Action = System.Action;

namespace MoneyRunner
{
    /// <summary>
    /// Listing orientation, keyboard and screen-size changes means Android does not recreate the
    /// activity on those changes, so the running Game1 and the billing connection are kept; the
    /// screen is locked to landscape.
    /// </summary>
    [Activity(Label = "Money Runner"
		, MainLauncher = true
		, Icon = "@drawable/icon"
		,Theme = "@style/Theme.Splash"
        ,AlwaysRetainTaskState = false
        ,LaunchMode = Android.Content.PM.LaunchMode.Standard
		    ,ScreenOrientation = Android.Content.PM.ScreenOrientation.Landscape
        ,ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class Activity1 : AndroidGameActivity
    {
        const string AD_UNIT_ID1 = "AD_UNIT_ID_PLACEHOLDER";
        const string testDeviceId = "TEST_DEVICE_ID_PLACEHOLDER";
        
        /// <summary>
        /// Root view holding the game's view; FullScreencall sets the system UI flags on it.
        /// </summary>
        FrameLayout FLayout;
        Game1 g;
        public InterstitialAd myIntAd;
        /// <summary>
        /// True while an interstitial is on screen; set in showIntAd and cleared when the ad
        /// closes.
        /// </summary>
        bool isAddShown;

        /// <summary>
        /// Filled by GetInventory and searched by buyItem; stays null until a query returns.
        /// </summary>
        IList<Xamarin.InAppBilling.Product> _products;
        InAppBillingServiceConnection _serviceConnection;
        /// <summary>
        /// Stops the inventory query from running again while one is in progress; it is set before
        /// the query, cleared if it throws, and cleared at the end of GetInventory.
        /// </summary>
        bool isAlreadyLoadItems = false;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // A region name holding an underscore is cut to the part before it, so "de_AT" becomes
            // "de", which setCountryId later receives as "DE".
            string Region = System.Globalization.RegionInfo.CurrentRegion.Name;
            if (Region.Contains("_"))
            {
                Region = Region.Split('_')[0];
            }

            myIntAd = new InterstitialAd(this);
            myIntAd.AdUnitId = AD_UNIT_ID1;
            adlistener myadlistner = new adlistener();

            // The handler reads g, which is assigned further down; it can only run after showIntAd
            // has shown an ad. It loads the next ad at once so that a later showIntAd finds one
            // ready.
            myadlistner.AdClosed += delegate { 
                requestNewInterstitial();
                g.isShowAd = false;
                isAddShown = false;
            };

            myIntAd.AdListener = myadlistner;
            requestNewInterstitial();

            // FLayout must exist before FullScreencall, which sets flags on it.
            FLayout = new FrameLayout(this);
            FullScreencall();

            // Language is set up before Game1 is built.
            Language.Initalise();
            Language.setCountryId(Region.ToUpper());


            g = new Game1();
            // These callbacks let the game drive exit, bar hiding, ads and the billing connection.
            // They are set before Run starts the loop.
            g.setExitEvent(EXIT);
            g.setHideNavbarAction(hideNavigationBar);
            g.setShowIntAdAction(showIntAd);
            g.setShopEvents(connectBilling, disconnectBilling);
            
            // The game supplies its own View through its service container, and it is placed
            // inside the frame layout.
            FLayout.AddView(g.Services.GetService<View>());
            SetContentView(FLayout);

            string key0 = "BILLING_PUBLIC_KEY_PART_0";
            string key1 = "BILLING_PUBLIC_KEY_PART_1";
            string key2 = "BILLING_PUBLIC_KEY_PART_2";
            string key3 = "BILLING_PUBLIC_KEY_PART_3";
            string key4 = "BILLING_PUBLIC_KEY_PART_4";
            // The key is joined in the order 0, 4, 3, 2, 1, not in the order declared, so changing
            // that order changes the key passed to the connection.
            _serviceConnection = new InAppBillingServiceConnection(this, key0+key4+key3+key2+key1);
            // Each connection queries the inventory only if no query is already in progress. It
            // always calls LoadPurchasedItems, so purchases left unconsumed earlier are applied
            // whenever the shop connects.
            _serviceConnection.OnConnected += () =>
            {
                if (!isAlreadyLoadItems)
                {
                    try
                    {
                        isAlreadyLoadItems = true;
                        GetInventory();
                    }
                    catch (Exception x)
                    {
                        Console.WriteLine(x);
                        isAlreadyLoadItems = false;
                    }
                }
                LoadPurchasedItems();
            };

            g.Run();
        }
        
        private void requestNewInterstitial()
        {
            AdRequest reqInterstitialAd = new AdRequest.Builder().Build();
            myIntAd.LoadAd(reqInterstitialAd);
        }
        

        protected override void OnPause()
        {
            base.OnPause();
        }

        /// <summary>
        /// When an ad is ready, the game is told one is showing and it is displayed. When none is
        /// ready, all flags are cleared so the game carries on. isLoadAd is cleared in both cases.
        /// </summary>
        public void showIntAd()
        {
            
            if (myIntAd.IsLoaded)
            {
                g.isLoadAd = false;
                g.isShowAd = true;
                isAddShown = true;
                myIntAd.Show();
            }
            else
            {
                isAddShown = false;
                g.isShowAd = false;
                g.isLoadAd = false;
            }
        }

        public void hideNavigationBar()
        {
            FullScreencall();
        }

        public void FullScreencall()
        {
            // SDK levels 12 to 18 get the low-profile flag, 19 and above get sticky immersive mode
            // with the navigation bar hidden, and 11 or below get no flag; for example, SDK 16
            // gets low profile.
            int sdk = int.Parse(Build.VERSION.Sdk);

            if(sdk > 11 && sdk < 19)
            {
                FLayout.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LowProfile;
            }
           else if(sdk >= 19)
            {
                FLayout.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.ImmersiveSticky | SystemUiFlags.HideNavigation);
            }
        }

        /// <summary>
        /// Disconnects billing if connected, then finishes this activity and every activity below
        /// it in the task.
        /// </summary>
        public void EXIT()
        {
            if (_serviceConnection.Connected) 
            {
                _serviceConnection.Disconnect();
            }
            this.FinishAffinity();
        }

        #region "shop"
        /// <summary>
        /// Queries the eleven product IDs. A null result leaves the current shop items as they are.
        /// Otherwise the shop is cleared and rebuilt, with each product sorted into a category by
        /// its ID, the title stripped of " (Money Runner)", and buyItem set as the purchase
        /// callback.
        /// </summary>
        async Task GetInventory()
        {
            _products = await _serviceConnection.BillingHandler.QueryInventoryAsync(new List<string>{
                   "item.golden_heart.5",
                    "item.golden_heart.10",
                    "item.heart_container.1",
                    "item.heart_container.2",
                    "item.heart_container.3",
                    "item.heart_container.4",
                    "item.heart_container.5",
                    "item.heart_container.6",
                    "premium.day.7",
                    "premium.day.30",
                    "premium.day.90"
            },
             Xamarin.InAppBilling.ItemType.InAppProduct);

            if (_products == null) { return; }
            
            g.clearShopItems();

            foreach (Xamarin.InAppBilling.Product p in _products)
            {
                if (p.ProductId == "item.golden_heart.5")
                {
                    ShopItem s = new ShopItem(p.ProductId, p.Title.Replace(" (Money Runner)", ""), p.Description, p.Price, p.Price_Currency_Code, MyTextures.shop5GoldenHeart, buyItem);
                    g.addShopItem(s, "goldenHeart");
                }
                if (p.ProductId == "item.golden_heart.10")
                {
                    ShopItem s = new ShopItem(p.ProductId, p.Title.Replace(" (Money Runner)", ""), p.Description, p.Price, p.Price_Currency_Code, MyTextures.shop10GoldenHeart, buyItem);
                    g.addShopItem(s, "goldenHeart");
                }

                if (p.ProductId.Contains("item.heart_container."))
                {
                    ShopItem s = new ShopItem(p.ProductId, p.Title.Replace(" (Money Runner)", ""), p.Description, p.Price, p.Price_Currency_Code, MyTextures.shopRedHeart, buyItem);
                    g.addShopItem(s, "redHeart");
                }

                if (p.ProductId.Contains("premium."))
                {
                    ShopItem s = new ShopItem(p.ProductId, p.Title.Replace(" (Money Runner)", ""), p.Description, p.Price, p.Price_Currency_Code, MyTextures.shopPremium, buyItem);
                    g.addShopItem(s, "premium");
                }
            }
            isAlreadyLoadItems = false;
        }
        /// <summary>
        /// Passes the purchase flow's result to the billing handler, applies any new purchases, and
        /// ends the loading screen that buyItem started.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            _serviceConnection.BillingHandler.HandleActivityResult(requestCode, resultCode, data);
            LoadPurchasedItems();
            g.isShowLoadingScreen = false;
        }
        /// <summary>
        /// Each owned in-app purchase is handled in its own try, so one failure does not stop the
        /// others.
        /// </summary>
        private void LoadPurchasedItems()
        {
            foreach (Xamarin.InAppBilling.Purchase p in _serviceConnection.BillingHandler.GetPurchases(Xamarin.InAppBilling.ItemType.InAppProduct))
            {
                
                try 
                {
                    consumePurchasedItem(p);
                }
                catch (Exception x)
                {
                    Console.WriteLine(x);
                }
                
            }
        }
        /// <summary>
        /// Maps a product ID to its reward and grants it before consuming the purchase. Golden
        /// hearts add 5 or 10 lives, heart_container.2 to .6 unlock that heart number, and premium
        /// adds 7, 30 or 90 days. heart_container.1 has no branch here. The second argument of each
        /// call is passed exactly as written. If ConsumePurchase throws, the save below is skipped.
        /// The game is saved for every purchase, matched or not.
        /// </summary>
        private void consumePurchasedItem(Xamarin.InAppBilling.Purchase purchase)
        {
            if (purchase.ProductId == "item.golden_heart.5")
            {
                Game1.gameData.playerData.addLifes(5, "GH52016MDP37921305");
                _serviceConnection.BillingHandler.ConsumePurchase(purchase);
            }
            else if(purchase.ProductId == "item.golden_heart.10")
            {
                Game1.gameData.playerData.addLifes(10, "GH102016MDP37921305");
                _serviceConnection.BillingHandler.ConsumePurchase(purchase);
            }
            else if (purchase.ProductId == "item.heart_container.2")
            {
                Game1.gameData.playerData.unlockHeart(2, "RH2-2016MDP37921305");
                _serviceConnection.BillingHandler.ConsumePurchase(purchase);
            }
            else if (purchase.ProductId == "item.heart_container.3")
            {
                Game1.gameData.playerData.unlockHeart(3, "RH3-2016MDP37921305");
                _serviceConnection.BillingHandler.ConsumePurchase(purchase);
            }
            else if (purchase.ProductId == "item.heart_container.4")
            {
                Game1.gameData.playerData.unlockHeart(4, "RH4-2016MDP37921305");
                _serviceConnection.BillingHandler.ConsumePurchase(purchase);
            }
            else if (purchase.ProductId == "item.heart_container.5")
            {
                Game1.gameData.playerData.unlockHeart(5, "RH5-2016MDP37921305");
                _serviceConnection.BillingHandler.ConsumePurchase(purchase);
            }
            else if (purchase.ProductId == "item.heart_container.6")
            {
                Game1.gameData.playerData.unlockHeart(6, "RH6-2016MDP37921305");
                _serviceConnection.BillingHandler.ConsumePurchase(purchase);
            }
            else if (purchase.ProductId == "premium.day.7")
            {
                Game1.gameData.playerData.addPremiumTime(7, "P7D-2016MDP37921305");
                _serviceConnection.BillingHandler.ConsumePurchase(purchase);
            }
            else if (purchase.ProductId == "premium.day.30")
            {
                Game1.gameData.playerData.addPremiumTime(30, "P30D-2016MDP37921305");
                _serviceConnection.BillingHandler.ConsumePurchase(purchase);
            }
            else if (purchase.ProductId == "premium.day.90")
            {
                Game1.gameData.playerData.addPremiumTime(90, "P90D-2016MDP37921305");
                _serviceConnection.BillingHandler.ConsumePurchase(purchase);
            }


            Game1.gameData.SaveGame();
        }
        /// <summary>
        /// Shows the loading screen, then scans _products, where the last match wins. If nothing
        /// matches, or _products is still null and the loop throws, the loading screen is hidden
        /// again.
        /// </summary>
        private void buyItem(string productId)
        {
            g.isShowLoadingScreen = true;
            try
            {
                Xamarin.InAppBilling.Product purchasedItem = null;
                foreach (Xamarin.InAppBilling.Product product in _products)
                {
                    if (product.ProductId == productId)
                    {
                        purchasedItem = product;
                    }
                }
                if (purchasedItem != null)
                {
                    // Starts the platform purchase flow; the loading screen stays up until
                    // OnActivityResult hides it.
                    _serviceConnection.BillingHandler.BuyProduct(purchasedItem);

                }
                else
                {
                    g.isShowLoadingScreen = false;
                }

            }
            catch (Exception x)
            {
                Console.WriteLine(x);
                g.isShowLoadingScreen = false;
            }
        }
        /// <summary>
        /// Connection errors are only logged, and OnConnected never fires in that case.
        /// </summary>
        private void connectBilling()
        {
            try
            {
                _serviceConnection.Connect();
            }
            catch (Exception x)
            {
                Console.WriteLine(x);
            }
        }

        /// <summary>
        /// Disconnect errors are only logged, so leaving the shop does not crash the game.
        /// </summary>
        private void disconnectBilling()
        {
            try
            {
                _serviceConnection.Disconnect();
            }
            catch (Exception x)
            {
                Console.WriteLine(x);
            }
        }
        #endregion
    }
}
