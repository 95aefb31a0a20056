/*
 * Cycles the backdrop between a sun scene and a moon scene with NGUI tweens. Start sets the
 * sun-side tweens to their beginning and the moon, moon sky and star tweens to their end, so
 * switching to the moon plays the sun tweens forward and the moon ones in reverse, and switching
 * back does the opposite. Update switches on its own every SumMoonSwitchTime seconds of real time,
 * taps switch early, and each switch restarts that timer. Which body is shown changes only when
 * the moving body's tween ends, through a one-shot delegate.
 */
using UnityEngine;

namespace Assets.Plugins.Core
{
    public class GameBackController : MonoBehaviour
    {
        
        public TweenPosition SunPosition;
        public TweenAlpha SunSkyAlpha;

        public TweenPosition MoonPosition;
        public TweenAlpha MoonSkyAlpha;

        public GameObject StarsRoot;
        private TweenAlpha[] _starsAlpha;

        public TweenAlpha SunGround;

        public TweenRotation RainbowRotation;

        private float _lastSunMoonSwicthTime;
        public float SumMoonSwitchTime = 15f;
       
        private void Start()
        {
            _lastSunMoonSwicthTime = Time.realtimeSinceStartup;

            SunPosition.gameObject.SetActive(true);
            SunPosition.ResetToBeginning();

            SunSkyAlpha.ResetToBeginning();
            SunGround.ResetToBeginning();
            RainbowRotation.ResetToBeginning();
            RainbowRotation.gameObject.SetActive(true);

            MoonPosition.ResetToBeginning();
            MoonPosition.tweenFactor = 1;
            MoonPosition.gameObject.SetActive(false);
            MoonSkyAlpha.ResetToBeginning();
            MoonSkyAlpha.tweenFactor = 1;

            _starsAlpha = StarsRoot.GetComponentsInChildren<TweenAlpha>();
            foreach (var alpha in _starsAlpha)
            {
                alpha.ResetToBeginning();
                alpha.tweenFactor = 1;
            }
        }

        private void Update()
        {
            // The visible body picks the direction; because each handler resets the timer, the
            // default of 15 switches the scene every 15 seconds.
            if (Time.realtimeSinceStartup - _lastSunMoonSwicthTime > SumMoonSwitchTime)
            {
                if (SunPosition.gameObject.activeInHierarchy)
                    OnSunClick();
                else 
                    OnMoonClick();
                
            }
        }

        public void OnMoonClick()
        {
            _lastSunMoonSwicthTime = Time.realtimeSinceStartup;

            MoonPosition.PlayForward();

            // oneShot removes this delegate after it runs, so it swaps the bodies after this
            // finish only.
            var ed = new EventDelegate(delegate
            {
                SunPosition.gameObject.SetActive(true);
                MoonPosition.gameObject.SetActive(false);
                SunPosition.PlayReverse();
            }) { oneShot = true };

            MoonPosition.AddOnFinished(ed);

            SunSkyAlpha.PlayReverse();
            SunGround.PlayReverse();
            // Reactivated here because switching to the moon hides it once the sun tween ends.
            RainbowRotation.gameObject.SetActive(true);
            RainbowRotation.PlayReverse();

            MoonSkyAlpha.PlayForward();

            foreach (var talpha in _starsAlpha)
            {
                talpha.PlayForward();
            }

        }

        public void OnSunClick()
        {
            _lastSunMoonSwicthTime = Time.realtimeSinceStartup;

            SunPosition.PlayForward();

            var ed = new EventDelegate(delegate
            {
                SunPosition.gameObject.SetActive(false);
                MoonPosition.gameObject.SetActive(true);
                MoonPosition.PlayReverse();

                foreach (var talpha in _starsAlpha)
                {
                    talpha.PlayReverse();
                }

                RainbowRotation.gameObject.SetActive(false);
            }){ oneShot = true };
            SunPosition.AddOnFinished(ed);
            SunSkyAlpha.PlayForward();
            SunGround.PlayForward();
            RainbowRotation.PlayForward();

            MoonSkyAlpha.PlayReverse();
        }
    }
}
