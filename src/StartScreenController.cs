/*
 * Runs the start menu and app setup. Start registers the shared instance, cancels a notification
 * left by the last quit, sets frame rate and random seed, decides from saved data whether ads show
 * and, if so, creates a top banner and an interstitial whose open and close events lock and unlock
 * the start-panel buttons. Count and speed buttons store a choice and redraw their sprites; Play
 * hands both to GameController and hides the banner. On quit a random message is scheduled as a
 * notification and its id saved for the next Start to cancel.
 */
using System;
using com.microeyes.admob;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Plugins.Core
{
    public class StartScreenController : MonoBehaviour
    {
        public string AppTitle = "Balloons Pop";
        public GameController Game;

        public GameObject StartPanel;
        public GameObject GamePanel;
        
        public UIButton ManyButtonB;
        public UIButton NormalButtonB;
        public UIButton FewButtonB;
        public UISprite ManyButton;
        public UISprite NormalButton;
        public UISprite FewButton;
        public UISprite FastButton;
        public UISprite MediumButton;
        public UISprite SlowButton;
        public UIButton FastButtonB;
        public UIButton MediumButtonB;
        public UIButton SlowButtonB;
        /// <summary>
        /// Current choices; Start sets Normal and Medium and the button handlers change them.
        /// </summary>
        private BallsCountE _count;
        private BallsSpeedE _speed;

        public UISprite SoundButton;
        public UIButton SoundButtonB;
        
        /// <summary>
        /// Filled only when ads are on, and read only by the interstitial handlers.
        /// </summary>
        private UIButton[] _buttons;

        public string[] NotificationsString;
        public int NotifyAfterSeconds = 20;
        public string NoAdsKey;
        public string AppLikeUrl;
        public string OtherAppUrl;

        public UIGrid BottomButtons;
        public GameObject NoAdvButton;

        public static StartScreenController I { get; private set; }
        public bool ShowAds = true;

        private void Start()
        {
            I = this;

            CancelAllNotifications();

            Application.targetFrameRate = 60;

            // The tick count is cast to int, keeping its low 32 bits, so each launch gets a
            // different sequence.
            Random.seed = (int) DateTime.Now.Ticks;
            Application.runInBackground = true;


            // Must run before the ShowAds check below, since it sets ShowAds from saved data.
            CheckNoAds();
            if (ShowAds)
            {
                // true includes inactive buttons, so buttons hidden right now are also locked
                // while an interstitial is open.
                _buttons = StartPanel.GetComponentsInChildren<UIButton>(true);

                var banner = AdmobManager.Prepare<BannerAd>("TopBanner");
                banner.AdUnitId = "BANNER_AD_UNIT_ID";
                banner.BannerType = (EBannerAdType)4;
                banner.Orientation = (EOrientation)1;
                banner.AnimInType = (EAnimationInType)2;
                banner.AnimOutType = (EAnimationOutType)2;
                banner.SetPosition((EPosition)1, (EPosition)48);
                banner.Create();
                banner.Load();
                banner.Show();

                InterAd = AdmobManager.Prepare<InterstitialAd>("Interstitial");
                InterAd.AdUnitId = "INTERSTITIAL_AD_UNIT_ID";
                InterAd.Create();
                InterAd.Load();
                // Leaving the app through the ad unlocks the buttons the same way closing it does.
                InterAd.OnAdOpened += DisplayInterstitial;
                InterAd.OnAdClosed += CloseInterstitial;
                InterAd.OnAdLeftApplication += CloseInterstitial;
            }

            _count = BallsCountE.Normal;
            _speed = BallsSpeedE.Medium;
            VisualizeCount(_count);
            VisualizeSpeed(_speed);

            StartPanel.SetActive(true);
            GamePanel.SetActive(false);
        }

        private void CheckNoAds()
        {

            // Ads stay on unless the string saved under "Data" equals NoAdsKey; with no saved
            // value the remove-ads button shows and ads stay on.
            if (PlayerPrefs.HasKey("Data"))
            {
                var dataTrasferred = PlayerPrefs.GetString("Data");
                NoAdvButton.SetActive(dataTrasferred != NoAdsKey);
            }
            else
            {
                NoAdvButton.SetActive(true);
            }

            // Ads are on exactly when the remove-ads button is shown.
            ShowAds = NoAdvButton.activeSelf;

            // Relays the grid so the other bottom buttons close the gap when the remove-ads button
            // is hidden.
            BottomButtons.Reposition();
            BottomButtons.repositionNow = true;
        }

        private void CancelAllNotifications()
        {
            // Only one id is kept, under the same key OnApplicationQuit writes.
            if (PlayerPrefs.HasKey("NotificationId1"))
            {
                EtceteraAndroid.cancelNotification(PlayerPrefs.GetInt("NotificationId1"));
                PlayerPrefs.DeleteKey("NotificationId1");
                PlayerPrefs.Save();
            }
        }

        private void DisplayInterstitial(string id)
        {
            foreach (var uiButton in _buttons)
            {
                uiButton.enabled = false;
            }
        }

        private void CloseInterstitial(string id)
        {
            foreach (var uiButton in _buttons)
            {
                uiButton.enabled = true;
            }
        }

        /// <summary>
        /// Gives the chosen count its _active sprite and the other two their plain ones, then
        /// copies each name into the button's normalSprite so the button's normal state keeps the
        /// new image.
        /// </summary>
        public void VisualizeCount(BallsCountE count)
        {
            switch (count)
            {
                case BallsCountE.Few:
                    ManyButton.SetSprite("amount_3");
                    NormalButton.SetSprite("amount_2");
                    FewButton.SetSprite("amount_1_active");
                    break;
                case BallsCountE.Normal:
                    ManyButton.SetSprite("amount_3");
                    NormalButton.SetSprite("amount_2_active");
                    FewButton.SetSprite("amount_1");
                    break;
                case BallsCountE.Many:
                    ManyButton.SetSprite("amount_3_active");
                    NormalButton.SetSprite("amount_2");
                    FewButton.SetSprite("amount_1");
                    break;
            }

            ManyButtonB.normalSprite = ManyButton.spriteName;
            NormalButtonB.normalSprite = NormalButton.spriteName;
            FewButtonB.normalSprite = FewButton.spriteName;
        }

        public void VisualizeSpeed(BallsSpeedE speed)
        {
            switch (speed)
            {
                case BallsSpeedE.Slow:
                    FastButton.SetSprite("speed_3");
                    MediumButton.SetSprite("speed_2");
                    SlowButton.SetSprite("speed_1_active");
                    break;
                case BallsSpeedE.Medium:
                    FastButton.SetSprite("speed_3");
                    MediumButton.SetSprite("speed_2_active");
                    SlowButton.SetSprite("speed_1");
                    break;
                case BallsSpeedE.Fast:
                    FastButton.SetSprite("speed_3_active");
                    MediumButton.SetSprite("speed_2");
                    SlowButton.SetSprite("speed_1");
                    break;
            }

            FastButtonB.normalSprite = FastButton.spriteName;
            MediumButtonB.normalSprite = MediumButton.spriteName;
            SlowButtonB.normalSprite = SlowButton.spriteName;
        }

        /// <summary>
        /// id is the button name; an unknown id keeps the previous speed but still redraws.
        /// </summary>
        public void OnSpeedButtonClick(string id)
        {
            switch (id)
            {
                case "FastButton":
                    _speed = BallsSpeedE.Fast;
                    break;
                case "MediumButton":
                    _speed = BallsSpeedE.Medium;
                    break;
                case "SlowButton":
                    _speed = BallsSpeedE.Slow;
                    break;
            }
            VisualizeSpeed(_speed);
            
        }

        /// <summary>
        /// Same pattern as the speed handler: an unknown id keeps the current count.
        /// </summary>
        public void OnCountButtonClick(string id)
        {

            switch (id)
            {
                case "ManyButton":
                    _count = BallsCountE.Many;
                    break;
                case "NormalButton":
                    _count = BallsCountE.Normal;
                    break;
                case "FewButton":
                    _count = BallsCountE.Few;
                    break;
            }

            VisualizeCount(_count);
        }

        public void OnPlayButtonClick()
        {
            Play(_count, _speed);
        }

        private void Play(BallsCountE count, BallsSpeedE speed)
        {
            StartPanel.SetActive(false);
            GamePanel.SetActive(true);

            Game.StartGame(count, speed);

            if(ShowAds)
                AdmobManager.HideBanner("TopBanner");
        }

        public void OnSoundButtonClick()
        {
            // Any volume above zero counts as on, so this toggles between mute and full volume.
            if (AudioListener.volume > 0)
            {
                AudioListener.volume = 0;
                SoundButton.SetSprite("music_off");
            }
            else
            {
                SoundButton.SetSprite("music_on");
                AudioListener.volume = 1;
            }

            SoundButtonB.normalSprite = SoundButton.spriteName;
        }

        public void OnLikeButtonClick()
        {
            Application.OpenURL(AppLikeUrl);
        }

        public void OnRemoveAdsButtonClick()
        {
            // NoAdsKey is used as the store product id.
            GoogleIAB.purchaseProduct(NoAdsKey);
        }

        public void OnOtherGameButtonClick()
        {
            Application.OpenURL(OtherAppUrl);
        }

        public void Update()
        {
            
            // GameController reacts on key up and this on key down, so one press during a round
            // finds GamePanel still active here, skips quitting, and then returns to the menu.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (!GamePanel.activeSelf)
                    Application.Quit();

            }
        }

        public void OnApplicationQuit()
        {
            // NotificationsString must hold at least one entry, or this indexing throws.
            string str = NotificationsString[Random.Range(0, NotificationsString.Length)];

            // Fires NotifyAfterSeconds from now, 20 by default, with the app title and message;
            // the returned id is saved so the next Start can cancel it.
            var result = EtceteraAndroid.scheduleNotification(NotifyAfterSeconds, AppTitle, str, str, string.Empty, -1);
            PlayerPrefs.SetInt("NotificationId1", result);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Set in Start only when ads are on; Adv reads it to show the interstitial.
        /// </summary>
        public InterstitialAd InterAd;
    }
}
