// Stand-in for the AdMob plugin for Unity (com.microeyes.admob): plain; it shows no ads and prints what it is asked.
using System;
using System.Collections.Generic;

namespace com.microeyes.admob
{
    public enum EBannerAdType { }

    public enum EOrientation { }

    public enum EAnimationInType { }

    public enum EAnimationOutType { }

    public enum EPosition { }

    public static class AdmobManager
    {
        private static readonly Dictionary<string, Ad> _ads = new Dictionary<string, Ad>();

        public static T Prepare<T>(string name) where T : Ad, new()
        {
            var ad = new T { Name = name };
            _ads[name] = ad;
            return ad;
        }

        public static void ShowBanner(string name)
        {
            ((BannerAd)_ads[name]).Show();
        }

        public static void HideBanner(string name)
        {
            _ads[name].Print("hidden");
        }
    }

    public abstract class Ad
    {
        public string Name;
        public string AdUnitId;

        public void Create()
        {
            Print("created for " + AdUnitId);
        }

        public void Load()
        {
            Print("loaded");
        }

        internal void Print(string what)
        {
            Console.WriteLine(GetType().Name + " " + Name + " " + what);
        }
    }

    public class BannerAd : Ad
    {
        public EBannerAdType BannerType;
        public EOrientation Orientation;
        public EAnimationInType AnimInType;
        public EAnimationOutType AnimOutType;

        public void SetPosition(EPosition vertical, EPosition horizontal)
        {
        }

        public void Show()
        {
            Print("shown");
        }
    }

    // Dismissed at once: Show opens the ad and closes it again.
    public class InterstitialAd : Ad
    {
        public event Action<string> OnAdOpened;
        public event Action<string> OnAdClosed;
        public event Action<string> OnAdLeftApplication;

        public void Show()
        {
            if (OnAdOpened != null)
                OnAdOpened(Name);
            Print("shown and closed");
            if (OnAdClosed != null)
                OnAdClosed(Name);
        }
    }
}
