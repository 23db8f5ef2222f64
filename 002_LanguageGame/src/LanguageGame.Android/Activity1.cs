/*
 * Hosts the game on Android as the single launcher activity. On creation it prepares storage,
 * crash reporting and the bundled database. It then builds Game1, shows its view, registers the ad
 * and external-storage services and starts it. The Facebook service created here is handed to the
 * game and also receives activity results, so login responses reach it. Back presses are ignored,
 * and the game's finish callback sends the task to the background instead of closing it.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Microsoft.Xna.Framework;
using Plugin.Permissions;
using SQLiteConnectionBuddy;
using PerpetualEngine.Storage;
using FacebookLoginLib.Android;
using Newtonsoft.Json.Linq;

namespace LanguageGame.Android
{
    [Activity(Label = "Language Warriors"
        , MainLauncher = true
        , Icon = "@drawable/icon"
        , Theme = "@style/Theme.Splash"
        , AlwaysRetainTaskState = true
        , LaunchMode = LaunchMode.SingleInstance
        , ScreenOrientation = ScreenOrientation.SensorLandscape
        , ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden)]

    public class Activity1 : Microsoft.Xna.Framework.AndroidGameActivity
    {
        public FrameLayout _mainLayout;

        private FacebookService _facebookService;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            //So SimpleStorage can access context without directly referencing an Android 
            //function.
            SimpleStorage.SetContext(ApplicationContext);

            Microsoft.AppCenter.AppCenter.Start("APP_CENTER_SECRET",
                   typeof(Microsoft.AppCenter.Crashes.Crashes));

            HideNavBars();

            // Runs before Game1 is created, so the database copy is done before any game code
            // executes.
            SQLiteConnectionHelper.CopyEmbeddedDatabase("LanguageGame.db", this, true);

            // Kept in a field because OnActivityResult forwards results to its callback manager,
            // which relies on OnCreate having run first.
            _facebookService = new FacebookService();

            var g = new Game1(OnFinish, _facebookService);

            // The game's view is looked up in its service container and made the content view
            // before Run is called.
            SetContentView((View)g.Services.GetService(typeof(View)));

            // Both services are added after construction but before g.Run, the call that starts
            // the game.
            g.Services.AddService<AdMobBuddy.IAdManager>(new AdMobBuddy.Android.AdMobAdapter(this,
                "ADMOB_APP_ID",
                "ADMOB_AD_UNIT_ID_1",
                "ADMOB_AD_UNIT_ID_2",
                "",
                false));
            g.Services.AddService<ExternalStorageBuddy.IExternalStorageHelper>(new ExternalStorageBuddy.Android.ExternalStorageHelper());

            g.Run();
        }

        /// <summary>
        /// Passed to Game1 as its finish callback; it moves the whole task to the background rather
        /// than finishing the activity.
        /// </summary>
        public void OnFinish()
        {
            MoveTaskToBack(true);
        }

        public override void OnBackPressed()
        {
            //do nothing.  We don't want to go to the last activity.
        }

        protected override void OnResume()
        {
            base.OnResume();

            HideNavBars();
        }

        /// <summary>
        /// Called from OnCreate and OnResume so the immersive full-screen flags are set again
        /// whenever the activity returns to the foreground.
        /// </summary>
        private void HideNavBars()
        {
            Window.DecorView.SystemUiVisibility =
                       (StatusBarVisibility)SystemUiFlags.LayoutStable |
                       (StatusBarVisibility)SystemUiFlags.LayoutHideNavigation |
                       (StatusBarVisibility)SystemUiFlags.LayoutFullscreen |
                       (StatusBarVisibility)SystemUiFlags.HideNavigation |
                       (StatusBarVisibility)SystemUiFlags.Fullscreen |
                       (StatusBarVisibility)SystemUiFlags.ImmersiveSticky;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults)
        {
            // Forwards the user's answers to the permissions plugin, which tracks the requests it
            // made.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Passes the result on so that a Facebook login started from the game can complete.
            _facebookService.CallbackManager.OnActivityResult(requestCode, (int)resultCode, data);
        }
    }
}
