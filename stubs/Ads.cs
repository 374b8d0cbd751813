// Stand-in for Google Mobile Ads (Android.Gms.Ads), which cannot be had on this host: only the
// members that src/Activity1.cs and src/adlistener.cs use. A requested ad is loaded at once, and
// showing it closes it at once.
namespace Android.Gms.Ads
{
    public class AdListener
    {
        public virtual void OnAdClosed() { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class InterstitialAd
    {
        public InterstitialAd(Android.Content.Context context) { }

        public string AdUnitId { get; set; }

        public AdListener AdListener { get; set; }

        public bool IsLoaded { get; private set; }

        public void LoadAd(AdRequest request)
        {
            IsLoaded = true;
        }

        public void Show()
        {
            if (!IsLoaded) { return; }
            IsLoaded = false;
            AdListener?.OnAdClosed();
        }
    }
}
