// Stand-in for Google Mobile Ads (the ad service; a plain stand-in): an interstitial loads, shows, prints that
// it was shown and closes; a rewarded video loads and, when shown, opens, starts, rewards and closes.
using System;
using Android.Content;
using Android.Gms.Ads.Reward;

namespace Android.Gms.Ads
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public abstract class AdListener
    {
        public virtual void OnAdClosed() { }
    }

    public class InterstitialAd
    {
        public InterstitialAd(Context context) { }

        public string AdUnitId { get; set; }
        public AdListener AdListener { get; set; }
        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Loading finishes at once in this stub, unlike Google Mobile Ads, where IsLoaded turns
        /// true only after the ad has arrived over the network.
        /// </summary>
        public void LoadAd(AdRequest request) => IsLoaded = true;

        public void Show()
        {
            IsLoaded = false;
            Console.WriteLine("ad: interstitial shown");
            // OnAdClosed is called straight from Show here, while the real ad closes only when the
            // user dismisses it.
            AdListener?.OnAdClosed();
        }
    }

    public static class MobileAds
    {
        public static void Initialize(Context context, string applicationCode) { }

        public static IRewardedVideoAd GetRewardedVideoAdInstance(Context context) => new RewardedVideoAd();
    }

    class RewardedVideoAd : IRewardedVideoAd
    {
        public bool IsLoaded { get; private set; }
        public IRewardedVideoAdListener RewardedVideoAdListener { get; set; }

        public void LoadAd(string adUnitId, AdRequest request)
        {
            IsLoaded = true;
            RewardedVideoAdListener?.OnRewardedVideoAdLoaded();
        }

        public void Show()
        {
            IsLoaded = false;
            Console.WriteLine("ad: rewarded video shown");
            RewardedVideoAdListener?.OnRewardedVideoAdOpened();
            RewardedVideoAdListener?.OnRewardedVideoStarted();
            RewardedVideoAdListener?.OnRewarded(new RewardItem());
            RewardedVideoAdListener?.OnRewardedVideoAdClosed();
        }
    }

    class RewardItem : IRewardItem
    {
    }
}

namespace Android.Gms.Ads.Reward
{
    public interface IRewardItem
    {
    }

    public interface IRewardedVideoAd
    {
        bool IsLoaded { get; }
        IRewardedVideoAdListener RewardedVideoAdListener { get; set; }
        void LoadAd(string adUnitId, AdRequest request);
        void Show();
    }

    public interface IRewardedVideoAdListener
    {
        void OnRewarded(IRewardItem reward);
        void OnRewardedVideoAdClosed();
        void OnRewardedVideoAdFailedToLoad(int errorCode);
        void OnRewardedVideoAdLeftApplication();
        void OnRewardedVideoAdLoaded();
        void OnRewardedVideoAdOpened();
        void OnRewardedVideoStarted();
    }
}

namespace Google.Ads.Mediation.Admob
{
    public class AdMobAdapter
    {
    }
}
