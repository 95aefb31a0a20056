/*
 * Shows the shared interstitial ad each time this object is enabled again, skipping its first
 * enable, and only while ads are on.
 */
using UnityEngine;

namespace Assets.Plugins.Core
{
    public class Adv : MonoBehaviour
    {
        private bool _isFirst = true;

        public void OnEnable()
        {
            if (_isFirst)
            {
                _isFirst = false;
                return;
            }

            if (StartScreenController.I.ShowAds)
                StartScreenController.I.InterAd.Show();
        }
    }
}
