/*
 * Runs the game inside an Android activity. At creation it hides the system bars, picks a language
 * suffix from the device's format locale, sets up mobile ads and starts loading an interstitial,
 * then waits for the CCGameView to exist before it measures the display and runs the first scene.
 * Screen metrics go into static fields that the static helpers ConvertScreenSize and
 * CalculateRotation read, so those helpers give device-scaled results only after LoadGame has
 * called GetInfoScreen. Background music is chosen by the string in myMusicString: pause and
 * destroy stop and release that track, and resume builds it again from scratch.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.AppCompat.App;
using CocosSharp;
using Xamarin.Essentials;
using WingsSavior.Common;

using Java.Util;
using Android.Gms.Ads;
using Android.Util;

namespace WingsSavior
{
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme", MainLauncher = true, NoHistory = false, Icon = "@drawable/icon")]
    public class MainActivity : AppCompatActivity
    {
        /// <summary>
        /// Set in OnCreate to the running instance so static code can reach the activity; null
        /// before then.
        /// </summary>
        public static MainActivity mActivity;
        public Intent mainIntent;
        /// <summary>
        /// Key for the current track, matched against the case labels in StartMyMusic and
        /// StopMyMusic. An empty or unknown key matches no case, so resume and pause then do
        /// nothing.
        /// </summary>
        public static string myMusicString = "";
        /// <summary>
        /// OnCreate overwrites this with either "_es" or an empty string, so after creation it
        /// holds a suffix and not a language code.
        /// </summary>
        public static string language = "en";
        public static int screenTop = 0;
        public static int screenRight = 0;
        public static float screenXSize = 0.0f;
        public static float screenYSize = 0.0f;
        public static float rotationFactor = 0.0f;
        /// <summary>
        /// Set by GetInfoScreen to actual height divided by 1420, minus one, and read by
        /// ConvertScreenSize for "height" conversions; 0 until then.
        /// </summary>
        public static float screenYFactor = 0.0f;
        public static float screenXFactor = 0.0f;
        public static float screenXFactorPosition = 1.0f;
        public static float screenYFactorPosition = 1.0f;
        public static float screenYElementPosition = 1.0f;
        public static bool onceRegister = true;
        public static bool isErrorName = false;
        public static bool isCheckingName = true;
        public static bool comingFromEmpresa = false;
        public static int highScore = 800;
        public static int coins = 0;
        public static string name = "";
        public static int rank = 0;
        public static int score = 0;
        public static int efficiency = 0;
        public static string userName = "";
        public static string userPosition = "";
        public static bool isLoadedReward = false;

        /// <summary>
        /// Shared interstitial created in OnCreate; ShowAd and RequestNewInterstitial use it
        /// without a null check, so neither may run before OnCreate.
        /// </summary>
        public static InterstitialAd interstitialAd;
        /// <summary>
        /// Inside MainActivity this nested class shadows Android.Gms.Ads.AdListener; it keeps the
        /// activity so it can ask for the next interstitial.
        /// </summary>
        class AdListener : Android.Gms.Ads.AdListener
        {
            MainActivity that;

            public AdListener(MainActivity activity)
            {
                that = activity;
            }
            /// <summary>
            /// When an ad closes, the next ad is requested and the records player is rebuilt with
            /// looping on; it is created prepared but is not started here.
            /// </summary>
            public override void OnAdClosed()
            {
                that.RequestNewInterstitial();

                Constants.suenaBackgroundRecords = MediaPlayer.Create(Application.Context, Resource.Raw.background_records);
                Constants.suenaBackgroundRecords.SetVolume(0.65f, 0.65f);
                Constants.suenaBackgroundRecords.Looping = true;
            }
        }
        /// <summary>
        /// Passes permission results to Xamarin.Essentials so its pending permission requests
        /// complete, then to the base class.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// StartMyMusic always creates a new player, so returning to the app restarts the current
        /// track from its beginning rather than resuming it.
        /// </summary>
        protected override void OnResume()
        {
            StartMyMusic(myMusicString);

            base.OnResume();
        }

        protected override void OnPause()
        {
            StopMyMusic(myMusicString);

            base.OnPause();
        }

        /// <summary>
        /// OnPause normally runs before this and has already released the same player; any
        /// exception from acting on the released player is swallowed by StopMyMusic's catch.
        /// </summary>
        protected override void OnDestroy()
        {
            StopMyMusic(myMusicString);

            base.OnDestroy();
        }

        /// <summary>
        /// Maps the key to its static player, stops it and releases its native resources; all six
        /// playing_N keys share suenaBackground. Null-conditional calls skip players that were
        /// never created, and the field is not cleared, so it still points to the released player.
        /// Every exception is swallowed and an unknown key does nothing.
        /// </summary>
        public static void StopMyMusic(string myMusic)
        {
            try
            {
                switch (myMusic)
                {
                    case "playing_1":
                        Constants.suenaBackground?.Stop();
                        Constants.suenaBackground?.Release();
                        break;
                    case "playing_2":
                        Constants.suenaBackground?.Stop();
                        Constants.suenaBackground?.Release();
                        break;
                    case "playing_3":
                        Constants.suenaBackground?.Stop();
                        Constants.suenaBackground?.Release();
                        break;
                    case "playing_4":
                        Constants.suenaBackground?.Stop();
                        Constants.suenaBackground?.Release();
                        break;
                    case "playing_5":
                        Constants.suenaBackground?.Stop();
                        Constants.suenaBackground?.Release();
                        break;
                    case "playing_6":
                        Constants.suenaBackground?.Stop();
                        Constants.suenaBackground?.Release();
                        break;
                    case "menu":
                        Constants.suenaBackgroundMenu?.Stop();
                        Constants.suenaBackgroundMenu?.Release();
                        break;
                    case "intro":
                        Constants.suenaBackgroundIntro?.Stop();
                        Constants.suenaBackgroundIntro?.Release();
                        break;
                    case "select":
                        Constants.suenaBackgroundSeleccion?.Stop();
                        Constants.suenaBackgroundSeleccion?.Release();
                        break;
                    case "records":
                        Constants.suenaBackgroundRecords?.Stop();
                        Constants.suenaBackgroundRecords?.Release();
                        break;
                    case "howto":
                        Constants.suenaBackgroundHowToPlay?.Stop();
                        Constants.suenaBackgroundHowToPlay?.Release();
                        break;
                    case "map":
                        Constants.suenaBackgroundMap?.Stop();
                        Constants.suenaBackgroundMap?.Release();
                        break;
                    case "boss":
                        Constants.suenaBackgroundBoss?.Stop();
                        Constants.suenaBackgroundBoss?.Release();
                        break;
                    case "end":
                        Constants.suenaBackgroundEnd?.Stop();
                        Constants.suenaBackgroundEnd?.Release();
                        break;
                    case "check":
                        Constants.checkMusic?.Stop();
                        Constants.checkMusic?.Release();
                        break;
                    case "planet":
                        Constants.suenaBackgroundPlanet?.Stop();
                        Constants.suenaBackgroundPlanet?.Release();
                        break;
                }
            }
            catch(Exception ex) { }
        }

        /// <summary>
        /// Each call builds a new MediaPlayer from a raw resource, stores it in the static field
        /// for the key, sets equal left and right volume and starts it. Records, howto, map and
        /// check loop; the other tracks play once. There is no try/catch, so if MediaPlayer.Create
        /// returns null the next line throws. A player already in that field is overwritten without
        /// being stopped unless StopMyMusic ran first.
        /// </summary>
        public static void StartMyMusic(string myMusic)
        {
            switch (myMusic)
            {
                case "playing_1":
                    Constants.suenaBackground = MediaPlayer.Create(Application.Context, Resource.Raw.background_main_3);
                    Constants.suenaBackground.SetVolume(0.2f, 0.2f);
                    Constants.suenaBackground.Start();
                    break;
                case "playing_2":
                    Constants.suenaBackground = MediaPlayer.Create(Application.Context, Resource.Raw.background_layer_2);
                    Constants.suenaBackground.SetVolume(0.7f, 0.7f);
                    Constants.suenaBackground.Start();
                    break;
                case "playing_3":
                    Constants.suenaBackground = MediaPlayer.Create(Application.Context, Resource.Raw.background_layer_1);
                    Constants.suenaBackground.SetVolume(0.4f, 0.4f);
                    Constants.suenaBackground.Start();
                    break;
                case "playing_4":
                    Constants.suenaBackground = MediaPlayer.Create(Application.Context, Resource.Raw.background_main_2);
                    Constants.suenaBackground.SetVolume(0.3f, 0.3f);
                    Constants.suenaBackground.Start();
                    break;
                case "playing_5":
                    Constants.suenaBackground = MediaPlayer.Create(Application.Context, Resource.Raw.background_main_1);
                    Constants.suenaBackground.SetVolume(0.2f, 0.2f);
                    Constants.suenaBackground.Start();
                    break;
                case "playing_6":
                    Constants.suenaBackground = MediaPlayer.Create(Application.Context, Resource.Raw.background_level_6);
                    Constants.suenaBackground.SetVolume(0.2f, 0.2f);
                    Constants.suenaBackground.Start();
                    break;
                case "menu":
                    Constants.suenaBackgroundMenu = MediaPlayer.Create(Application.Context, Resource.Raw.background_menu);
                    Constants.suenaBackgroundMenu.SetVolume(0.25f, 0.25f);
                    Constants.suenaBackgroundMenu.Start();
                    break;
                case "intro":
                    Constants.suenaBackgroundIntro = MediaPlayer.Create(Application.Context, Resource.Raw.background_intro);
                    Constants.suenaBackgroundIntro.SetVolume(0.6f, 0.6f);
                    Constants.suenaBackgroundIntro.Start();
                    break;
                case "select":
                    Constants.suenaBackgroundSeleccion = MediaPlayer.Create(Application.Context, Resource.Raw.background_selection);
                    Constants.suenaBackgroundSeleccion.SetVolume(0.6f, 0.6f);
                    Constants.suenaBackgroundSeleccion.Start();
                    break;
                case "records":
                    Constants.suenaBackgroundRecords = MediaPlayer.Create(Application.Context, Resource.Raw.background_records);
                    Constants.suenaBackgroundRecords.SetVolume(0.65f, 0.65f);
                    Constants.suenaBackgroundRecords.Looping = true;
                    Constants.suenaBackgroundRecords.Start();
                    break;
                case "howto":
                    Constants.suenaBackgroundHowToPlay = MediaPlayer.Create(Application.Context, Resource.Raw.background_how_to_play);
                    Constants.suenaBackgroundHowToPlay.SetVolume(0.25f, 0.25f);
                    Constants.suenaBackgroundHowToPlay.Looping = true;
                    Constants.suenaBackgroundHowToPlay.Start();
                    break;
                case "map":
                    Constants.suenaBackgroundMap = MediaPlayer.Create(Application.Context, Resource.Raw.background_map);
                    Constants.suenaBackgroundMap.SetVolume(0.3f, 0.3f);
                    Constants.suenaBackgroundMap.Looping = true;
                    Constants.suenaBackgroundMap.Start();
                    break;
                case "boss":
                    Constants.suenaBackgroundBoss = MediaPlayer.Create(Application.Context, Resource.Raw.background_boss);
                    Constants.suenaBackgroundBoss.SetVolume(6.55f, 6.55f);
                    Constants.suenaBackgroundBoss.Start();
                    break;
                case "end":
                    Constants.suenaBackgroundEnd = MediaPlayer.Create(Application.Context, Resource.Raw.background_end);
                    Constants.suenaBackgroundEnd.SetVolume(3.0f, 3.0f);
                    Constants.suenaBackgroundEnd.Start();
                    break;
                case "check":
                    Constants.checkMusic = MediaPlayer.Create(Application.Context, Resource.Raw.doorkey_sound);
                    Constants.checkMusic.SetVolume(0.3f, 0.3f);
                    Constants.checkMusic.Looping = true;
                    Constants.checkMusic.Start();
                    break;
                case "planet":
                    Constants.suenaBackgroundPlanet = MediaPlayer.Create(Application.Context, 2131689530);
                    Constants.suenaBackgroundPlanet.SetVolume(0.2f, 0.2f);
                    Constants.suenaBackgroundPlanet.Start();
                    break;
            }
        }

        /// <summary>
        /// Platform.Init must follow base.OnCreate and come before any Xamarin.Essentials call,
        /// such as Connectivity in CheckNetworkState.
        /// </summary>
        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);

            // The flags are OR-ed onto the current visibility bits so existing flags stay set:
            // LowProfile dims the bars, Fullscreen hides the status bar, HideNavigation hides the
            // navigation bar, and Immersive keeps them hidden until the user swipes from an edge.
            View decorView = Window.DecorView;
            var uiOptions = (int)decorView.SystemUiVisibility;
            uiOptions |=(int) SystemUiFlags.LowProfile;
            uiOptions |= (int)SystemUiFlags.Fullscreen;
            uiOptions |= (int)SystemUiFlags.HideNavigation;
            uiOptions |= (int)SystemUiFlags.Immersive;
            decorView.SystemUiVisibility = (StatusBarVisibility)uiOptions;

            // Set our view from the "main" layout resource
            SetContentView(Resource.Layout.activity_main);
            
            // Tests the format-category locale string: "es_ES" or "es_MX" contains "es_" and gives
            // "_es", while "en_US" gives an empty suffix. A bare "es" with no region part does not
            // match.
            if (Java.Util.Locale.GetDefault(Java.Util.Locale.Category.Format).ToString().Contains("es_"))
            {
                language = "_es";
            }
            else
            {
                language = "";
            }

            // Publishes the instance before the ad setup, so static callers can reach it from here
            // on.
            mActivity = this;
            // Mobile ads are initialized with the app id from string resources before the
            // interstitial is built and loaded.
            MobileAds.Initialize(this, Resources.GetString(Resource.String.admob_app_id));

            interstitialAd = new InterstitialAd(this);
            interstitialAd.AdUnitId = GetString(Resource.String.banner_ad_unit_id);
            var requestbuilder = new AdRequest.Builder();
            interstitialAd.LoadAd(requestbuilder.Build());

            interstitialAd.AdListener = new AdListener(this);

            // Game start waits until the CCGameView has been created, because the design
            // resolution is set on that view; LoadGame runs from this event.
            var view = FindViewById<CCGameView>(Resource.Id.GameView);
            view.ViewCreated += LoadGame;
        }

        /// <summary>
        /// Reads the Xamarin.Essentials connectivity state once and returns it unchanged; the
        /// switch only lists the possible values and changes nothing. It depends on Platform.Init
        /// having run in OnCreate.
        /// </summary>
        public static NetworkAccess CheckNetworkState()
        {
            NetworkAccess accessType = Connectivity.NetworkAccess;
            switch (accessType)
            {
                case NetworkAccess.Internet:
                    // Connection to internet is available
                    break;
                case NetworkAccess.ConstrainedInternet:
                    // Connection to internet is available, but is constrained
                    break;
                case NetworkAccess.Local:
                    // Connection is available only to local subnet.
                    break;
                case NetworkAccess.None:
                    // No connection available
                    break;
                case NetworkAccess.Unknown:
                    // Connectivity is unable to be determined
                    break;
            }

            return accessType;
        }
        
        /// <summary>
        /// GetInfoScreen runs before the null check, so the static screen factors are updated even
        /// when the sender is not a CCGameView. The list holds height at index 0 and width at index
        /// 1.
        /// </summary>
        void LoadGame(object sender, System.EventArgs e)
        {
            var infoScreenArray = GetInfoScreen();

            CCGameView view = sender as CCGameView;
            if (view == null)
            {
                return;
            }
            // screenRight gets the width and screenTop the height. Convert.ToInt32 rounds the
            // float, but pixel counts are already whole numbers.
            screenRight = Convert.ToInt32(infoScreenArray[1]);
            screenTop = Convert.ToInt32(infoScreenArray[0]);

            int width = Convert.ToInt32(infoScreenArray[1]);
            int height = Convert.ToInt32(infoScreenArray[0]);

            // The design resolution equals the physical pixel size, so one design unit is one
            // pixel; the game then starts with EmpresaScene.
            view.DesignResolution = new CCSizeI(width, height);

            CCScene gamePlayScene = null;

            gamePlayScene = new EmpresaScene(view);
            view.RunWithScene(gamePlayScene);
        }

        /// <summary>
        /// Scales a value laid out for a 720x1420 reference: toConvert plus factor times toConvert
        /// equals toConvert times actual over reference. On a screen 1080 pixels wide,
        /// screenXFactor is 0.5, so 100 becomes 150. Any type other than "height" uses the width
        /// factor. Before GetInfoScreen runs, both factors are 0 and the value comes back
        /// unchanged.
        /// </summary>
        public static float ConvertScreenSize(float toConvert, string type)
        {
            float converted = 0.0f;

            if (type == "height")
            {
                converted = toConvert + ( screenYFactor * toConvert);
            }
            else
            {
                converted = toConvert + (screenXFactor * toConvert);
            }

            return converted;
        }

        /// <summary>
        /// Each factor is one minus actual over reference, then negated to actual over reference
        /// minus one. A height of 2840 gives (100 - 200) / 100 = -1, so screenYFactor is 1 and
        /// heights double. It returns [height, width], and LoadGame depends on that order. Pixel
        /// metrics follow the orientation at the time of the call.
        /// </summary>
        private List<float> GetInfoScreen()
        {
            DisplayMetrics metrics = Resources.DisplayMetrics;
            float screenHeight = metrics.HeightPixels;
            float screenWidth = metrics.WidthPixels;
            float screenHeightFactor = (100.0f - (screenHeight * 100.0f / 1420.0f) ) / 100.0f;
            float screenWidthFactor = (100.0f - (screenWidth * 100.0f / 720.0f) ) / 100.0f;

            screenYFactor = (-screenHeightFactor);
            screenXFactor = (-screenWidthFactor);
            screenYSize = screenHeight;
            screenXSize = screenWidth;

            List<float> infoScreen = new List<float>();

            infoScreen.Add(screenHeight);
            infoScreen.Add(screenWidth);
            return infoScreen;
        }

        /// <summary>
        /// Returns percentage of size; for example size 720 and percentage 25 give 180. There is no
        /// clamping, so values over 100 or below 0 pass straight through.
        /// </summary>
        public static float GiveMePercentage(float size, float percentage)
        {
            return (size * percentage) / 100;
        }

        /// <summary>
        /// Compares the height-to-width ratio with 1.778; every 0.055 of difference moves the
        /// result by one away from a base of 2. A 1080x1920 screen gives 2.0. A 1080x2340 screen
        /// has a ratio of about 2.1667, so (1.778 - 2.1667) / 0.055 is about -7.07 and the result
        /// is about -5.07. Before GetInfoScreen runs, both sizes are 0 and float division gives NaN
        /// with no exception.
        /// </summary>
        public static float CalculateRotation()
        {
            float defaultDevice = 1.778f;
            float defaultFactor = 0.055f;
            float defaultPosition = 2.0f;
            float currentDevice = screenYSize / screenXSize;
            float result = (defaultDevice - currentDevice) / defaultFactor;
            return (result + defaultPosition);
        }

        /// <summary>
        /// Builds a fresh request and loads only when no ad is loaded, so an ad that is ready is
        /// not replaced; the listener calls this after each ad closes.
        /// </summary>
        protected void RequestNewInterstitial()
        {
            AdRequest adRequest = new AdRequest.Builder().Build();

            if (!interstitialAd.IsLoaded)
            {
                interstitialAd.LoadAd(adRequest);
            }
        }

        /// <summary>
        /// Shows the interstitial only when one is loaded and otherwise does nothing. This method
        /// starts no load itself.
        /// </summary>
        public static void ShowAd()
        {
            if (interstitialAd.IsLoaded)
            {
                interstitialAd.Show();
            }
        }
    }
}
