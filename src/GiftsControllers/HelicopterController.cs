/*
 * Flies a gift helicopter: it faces a random way and sinks by Bottom units in one second, then
 * over two seconds flies past the side it faces while climbing 400 units and turning 30 degrees
 * about z, with the sign set by its facing, and is destroyed when the move ends.
 */
using UnityEngine;

namespace Assets.Plugins.Core.GiftsControllers
{
    public class HelicopterController : MonoBehaviour
    {
        public UISprite GiftSprite;
        public float Bottom = 100f;
        private void Start()
        {
            GiftSprite.flip = Random.Range(0, 10) > 5 ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
            var t = transform;
            var pos = t.localPosition;

            TweenPosition mp = TweenPosition.Begin(gameObject, 1f, Vector3.zero);
            mp.from = t.localPosition;
            mp.to = new Vector3(pos.x, pos.y - Bottom, pos.z);
            // The callback is looked up by method name, so OnDownFinished must keep this exact
            // name.
            EventDelegate ed = new EventDelegate() { oneShot = true, methodName = "OnDownFinished", target = this };
            mp.AddOnFinished(ed);
        }

        public void OnDownFinished()
        {
            TweenPosition mp = TweenPosition.Begin(gameObject, 2f, Vector3.zero);

            var width = NGUITools.screenSize.x / 2;
            var t = transform;
            var pos = t.localPosition;

            mp.from = pos;
            mp.to = new Vector3(GiftSprite.flip == UIBasicSprite.Flip.Horizontally ? -width - GiftSprite.width : width + GiftSprite.width, pos.y + 400, pos.z);
            mp.AddOnFinished(() => Destroy(gameObject));

            TweenRotation tr = TweenRotation.Begin(gameObject, 2f, Quaternion.identity);
            tr.to = new Vector3(0, 0, GiftSprite.flip == UIBasicSprite.Flip.Horizontally ? 30 : -30);

        }
    }
}
