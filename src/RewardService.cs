/*
 * Android service that loads and shows a rewarded video ad and grants one coin per reward. The
 * first start command, while MainActivity.isLoadedReward is false, creates the ad and begins
 * loading. The load callback sets that flag, so the next start command shows the ad and clears it.
 * A lock shared with the load callbacks keeps one load in flight at a time.
 */
using Android.App;
using Android.Content;
using Android.Gms.Ads;
using Android.Gms.Ads.Reward;
using Android.OS;
using Android.Widget;

namespace WingsSavior
{
    [Service]
    public class RewardService : Service, IRewardedVideoAdListener
    {
        private static string AD_UNIT_ID = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";

        protected IRewardedVideoAd _rewardedVideoAd;
        private bool _isRewardedVideoLoading;
        private static object _lock = new object();
        /// <summary>
        /// Set when the ad is closed; nothing in this class resets it.
        /// </summary>
        public static bool isAdFinished = false;

        public IRewardedVideoAd RewardedVideoAd { get; set; }


        /// <summary>
        /// Returning null means the service can only be started, not bound.
        /// </summary>
        public override IBinder OnBind(Intent intent){return null;}

        public override StartCommandResult OnStartCommand(Intent intent,
            StartCommandFlags flags,
            int startId)
        {
            if (!MainActivity.isLoadedReward)
            {
                RewardedVideoAd = MobileAds.GetRewardedVideoAdInstance(this);
                RewardedVideoAd.RewardedVideoAdListener = this;
                LoadRewardedVideoAd();
            }
            else
            {
                ShowRewardedVideo();
                MainActivity.isLoadedReward = false;
            }
            // Sticky asks Android to recreate the service if it is killed.
            return StartCommandResult.Sticky;
        }

        public override void OnDestroy(){base.OnDestroy();}

        public void LoadRewardedVideoAd()
        {
            lock (_lock)
            {
                // The loading flag is checked and set under the lock and cleared under it in the
                // loaded and failed callbacks. Repeat calls during a load therefore do nothing.
                if (!_isRewardedVideoLoading)
                {
                    if (!RewardedVideoAd.IsLoaded)
                    {
                        _isRewardedVideoLoading = true;

                        Bundle extras = new Bundle();
                        extras.PutBoolean("_noRefresh", true);

                        Google.Ads.Mediation.Admob.AdMobAdapter adapter = new Google.Ads.Mediation.Admob.AdMobAdapter();
                        var adRequest = new AdRequest.Builder().Build();

                        RewardedVideoAd.LoadAd(AD_UNIT_ID, adRequest);
                    }
                }
            }
        }

        public void ShowRewardedVideo()
        {
            // Showing is skipped when no ad has loaded.
            if (RewardedVideoAd.IsLoaded)
            {
                RewardedVideoAd.Show();
            }
        }

        public void OnRewarded(IRewardItem reward)
        {
            // Each reward adds one coin to the static MainActivity.coins.
            MainActivity.coins++;
            Toast.MakeText(this, string.Format("YOU GOT 1 COIN"), ToastLength.Short).Show();
        }

        public void OnRewardedVideoAdLoaded()
        {
            lock (_lock)
            {
                _isRewardedVideoLoading = false;
            }
            MainActivity.isLoadedReward = true;
        }

        public void OnRewardedVideoAdClosed()
        {
            isAdFinished = true;
        }

        public void OnRewardedVideoAdFailedToLoad(int errorCode)
        {
            lock (_lock)
            {
                _isRewardedVideoLoading = false;
            }

            Toast.MakeText(this, "Failed to load rewarded video. You can't get coins.", ToastLength.Short).Show();
        }

        public void OnRewardedVideoAdLeftApplication()
        {
        }

        public void OnRewardedVideoAdOpened()
        {
        }

        public void OnRewardedVideoStarted()
        {
        }
    }
}
