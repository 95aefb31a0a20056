/*
 * Shows the average frame rate on a label, refreshed once per second of real time. Each frame adds
 * 1/dt to a running sum; when the interval runs out, the sum divided by the frame count is shown
 * and the counters reset. Setting the static Enabled to false clears the label.
 */
using UnityEngine;

namespace Assets.Plugins.Core
{
    public class Uifps : MonoBehaviour
    {
        public static bool Enabled = true;
        private const float UpdateInterval = 1f; //in seconds
        public UILabel FpsLabel;

        private float _accum, _frames;
        private float _timeLeft;
        private float _fps;
        private float _lastSample;
        private float _maxFps;
        private float _minFps = 60;

        public Uifps()
        {
            _timeLeft = 0;
        }

        private void Start()
        {
            _timeLeft = UpdateInterval;
            _lastSample = Time.realtimeSinceStartup;
            FpsLabel.text = string.Empty;
        }

        private void Update()
        {
            if (!Enabled)
            {
                FpsLabel.text = string.Empty;
                return;
            }

            float realTimeSinceStartup = Time.realtimeSinceStartup;
            float realDt = realTimeSinceStartup - _lastSample;
            _lastSample = realTimeSinceStartup;
            _timeLeft -= realDt;

            // Averages per-frame rates rather than counting frames over time: frames of 10 ms and
            // 30 ms give (100 + 33.3) / 2 = 66.7, not 50.
            float curFPS = 1.0f / realDt;

            _accum += curFPS;
            _minFps = Mathf.Min(_minFps, curFPS);
            _maxFps = Mathf.Max(_maxFps, curFPS);
            ++_frames;

            if (_timeLeft > 0)
                return;

            _fps = _accum / _frames;

            FpsLabel.text = string.Format("fps: {0}", _fps.ToString("f1"));

            _timeLeft = UpdateInterval;
            _accum = 0f;
            _frames = 0f;
            _minFps = 60;
            _maxFps = 0;

        }
    }
}
