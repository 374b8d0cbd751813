using System;
using Android.Gms.Ads;

namespace MoneyRunner
{
    /// <summary>
    /// Passes the closing of an interstitial ad on to the activity as the AdClosed event.
    /// </summary>
    public class adlistener : AdListener
    {
        public event Action AdClosed;

        public override void OnAdClosed()
        {
            base.OnAdClosed();
            AdClosed?.Invoke();
        }
    }
}
