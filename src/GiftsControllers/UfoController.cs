/*
 * Moves a gift UFO over three seconds to the horizontal centre and 300 units higher, then switches
 * its sprite animation to a non-looping sequence at 15 frames per second and destroys the object
 * when that sequence finishes.
 */
using UnityEngine;

namespace Assets.Plugins.Core.GiftsControllers
{
    public class UfoController : MonoBehaviour
    {
        public UISpriteAnimation SpriteAnimation;

        private void Start()
        {
            var t = transform;
            var tp = TweenPosition.Begin(gameObject, 3f, Vector3.zero);
            var pos = t.localPosition;
            tp.from = pos;
            tp.to = new Vector3(0, pos.y + 300, pos.z);
            EventDelegate ed = new EventDelegate() { methodName = "OnFlyEnd", target = this, oneShot = true };
            tp.AddOnFinished(ed);
            
        }

        public void OnFlyEnd()
        {
            SpriteAnimation.Pause();
            SpriteAnimation.loop = false;
            SpriteAnimation.RebuildSpriteList();
            SpriteAnimation.namePrefix = "g11_2_";
            SpriteAnimation.framesPerSecond = 15;
            SpriteAnimation.Play();

            // Runs when the non-looping sequence started above reaches its end.
            SpriteAnimation.OnFinishedDelegate = () => Destroy(gameObject);

        }
    }
}
