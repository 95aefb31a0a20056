/*
 * Moves one balloon up from below the screen at the speed passed to Init, at an x at least half a
 * balloon wide from the previous spawn. A tap plays a sound and a pop animation that spawns a
 * random gift on frame GiftOnFrame, and Update destroys the balloon after DieTime. Static fields
 * share the last spawn spot, the next draw depth and the live count across all balloons.
 */
using UnityEngine;

namespace Assets.Plugins.Core
{
    public class BalloonController : MonoBehaviour
    {
        private Transform _transform;

        public int GiftOnFrame = 18;
        public UISprite Balloon;
        private float _realSpeed;
        public UISpriteAnimation SpriteAnimation;
        public AudioClip Clip;
        private AudioSource _audio;
        public float DieTime = 0.85f;
        private bool _isDestroyed;
        private float _startDieTime;
        public static int GlobalDepth = 10;
        private static Vector3 _lastPosition = Vector3.zero;
        /// <summary>
        /// Balloons currently alive: Init adds one, and leaving through TopBlock or being tapped
        /// takes one off.
        /// </summary>
        public static int VisibleCount = 0;

        private void Start()
        {
            if (!_transform)
                _transform = transform;

            if (!_audio)
                _audio = GetComponent<AudioSource>();
        }

        public void Update()
        {
            // After Die(false) the object stays until DieTime seconds of real time have passed
            // since the animation began, so the pop frames can play.
            if (_isDestroyed)
            {
                if (Time.realtimeSinceStartup - _startDieTime >
                    DieTime)
                {
                    Destroy(gameObject);
                }

                return;
            }
            
            _transform.localPosition += new Vector3(0, _realSpeed * RealTime.deltaTime);
        }




        public void OnTriggerEnter(Collider collision)
        {
            if (collision.name != "TopBlock")
                return;

            VisibleCount--;
            gameObject.SetActive(false);
            _startDieTime = Time.realtimeSinceStartup * 2f;

            Die();
        }

        public void Init(float speed)
        {
            _isDestroyed = false;
            _realSpeed = speed;
            SpriteAnimation.enabled = false;
            // Random.Range(0, 10) returns 0 to 9, so only 6 to 9 flip the sprite, about four
            // balloons in ten.
            Balloon.flip = Random.Range(0, 10) > 5 ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;

            if (!_transform)
                _transform = transform;

            if (!_audio)
                _audio = GetComponent<AudioSource>();

            float halfBallonWidth = (Balloon.width / 2f);
            // Keeps the centre an eighth of the balloon width inside each edge, e.g. screen width
            // 800 and balloon width 100 give maxX = 400 - 12.5 = 387.5.
            float maxX = NGUITools.screenSize.x / 2 - (halfBallonWidth / 4);
            float y = -Screen.height / 2f - Balloon.height / 2f;

            float x;
            // Redraws x until it is at least half a balloon width from the previous spawn's x.
            do
            {
                x = Random.Range(-maxX, maxX);
                
            } while (Mathf.Abs(x - _lastPosition.x) < halfBallonWidth);

            _lastPosition = new Vector3(x, y);

            _transform.localPosition = _lastPosition;

            Balloon.depth = GlobalDepth;
            GlobalDepth++;

            VisibleCount++;
        }

        public void OnClick()
        {
            // Ignores taps once dying, so a balloon is popped and counted only once.
            if (_isDestroyed) return;
            
            _audio.PlayOneShot(Clip);
            
            collider.enabled = false;
            VisibleCount--;
            Die(false);
        }

        /// <summary>
        /// true destroys the object at once; false keeps it for the pop animation and leaves
        /// destruction to Update.
        /// </summary>
        public void Die(bool simpleRemove = true)
        {
            _isDestroyed = true;

            if (simpleRemove)
            {
                Destroy(gameObject);
            }
            else
            {
                StartDieAnimation();
            }
        }

        private void StartDieAnimation()
        {
            SpriteAnimation.enabled = true;
            SpriteAnimation.Play();

            SpriteAnimation.OnFrameEndDelegate = WaitAndGift;

            _startDieTime = Time.realtimeSinceStartup;


            
        }

        private void WaitAndGift(int frame)
        {
            if (frame != GiftOnFrame)
                return;

            int giftIndex = Random.Range(0, GameController.I.GiftsPrefab.Length);
            var gift = (GameObject)Instantiate(GameController.I.GiftsPrefab[giftIndex]);

            var t = gift.transform;

            t.SetParent(GameController.I.BallonsRoot);

            t.localScale = Vector3.one;
            t.localPosition = _transform.localPosition;
        }
    }
}
