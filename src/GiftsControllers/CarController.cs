/*
 * Drops a gift car toward just below the bottom edge over two seconds; when it touches the
 * collider named Back it drives sideways for two seconds past the edge it faces and then destroys
 * itself.
 */
using UnityEngine;

namespace Assets.Plugins.Core.GiftsControllers
{
    public class CarController : MonoBehaviour
    {
        public UISprite GiftSprite;


        private TweenPosition _tp;
        private void Start()
        {
            GiftSprite.flip = Random.Range(0, 10) > 5 ? UIBasicSprite.Flip.Horizontally : UIBasicSprite.Flip.Nothing;
            var t = transform;
            var pos = t.localPosition;
            
            _tp = TweenPosition.Begin(gameObject, 2f, Vector3.zero);
            _tp.from = t.localPosition;
            _tp.to = new Vector3(pos.x, -Screen.height/2f - GiftSprite.height, pos.z);
        }

        public void OnTriggerEnter(Collider coll)
        {
            if (coll.name != "Back")
                return;


            // With the collider off, a second contact with Back cannot restart the drive.
            collider.enabled = false;
            _tp.enabled = false;

            _tp = TweenPosition.Begin(gameObject, 2f, Vector3.zero);
            _tp.ignoreTimeScale = true;
            
            var width = NGUITools.screenSize.x/2;
            var pos = transform.localPosition;
            _tp.from = pos;
            // Aims two sprite widths past the edge, e.g. half width 400 and sprite 100 give x =
            // 600 or -600.
            _tp.to = new Vector3(GiftSprite.flip == UIBasicSprite.Flip.Horizontally ? -width - 2 * GiftSprite.width : width + 2 * GiftSprite.width, pos.y, pos.z);
            _tp.AddOnFinished(() => Destroy(gameObject));

        }
    }
}
