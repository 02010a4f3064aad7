/*
 * Base class for panels that slide between two scene points. Show moves the panel to _VisiblePoint
 * and Hide moves it to _InvisiblePoint over half a second, calling the virtual start hook before
 * the move and the finish hook after it. Subclasses override the hooks to load or reset their
 * content.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Panda.GUI
{	
	public class Popup : MonoBehaviour 
	{
        [SerializeField]
        private Transform _VisiblePoint;

        [SerializeField]
        private Transform _InvisiblePoint;

        protected virtual void OnShowStart() {}

        protected virtual void OnShowFinish() {}

        protected virtual void OnHideStart() {}

        protected virtual void OnHideFinish() {}

        public void Show()
        {
            // Stopping this object's coroutines first keeps a pending show and hide from moving
            // the panel at once; the cancelled move's finish hook then never runs.
            StopAllCoroutines();
            StartCoroutine(ShowUpdate());
        }
        
        public void Hide()
        {
            StopAllCoroutines();
            StartCoroutine(HideUpdate());
        }

        private IEnumerator ShowUpdate()
        {
            OnShowStart();
            Vector2 finalPos = _VisiblePoint.position;
            yield return StartCoroutine(MoveToPosUpdate(finalPos));
            OnShowFinish();
        }

        private IEnumerator HideUpdate()
        {
            OnHideStart();
            Vector2 finalPos = _InvisiblePoint.position;
            yield return StartCoroutine(MoveToPosUpdate(finalPos));
            OnHideFinish();
        }

        private IEnumerator MoveToPosUpdate(Vector2 pos)
        {
            float time = 0f;
            float maxTime = 0.5f;

            Vector2 startPos = transform.position;

            while (time < maxTime)
            {
                time += Time.deltaTime;

                float lerp = time / maxTime;
                // Sine easing moves fast at first and slows near the end: at 0.25 s the raw 0.5
                // becomes about 0.71 of the distance.
                lerp = Mathf.Sin(lerp * Mathf.PI * 0.5f);

                // Only x and y are interpolated; assigning a Vector2 to position sets z to 0.
                transform.position = Vector2.Lerp(startPos, pos, lerp);
                yield return null;
            }
            // Snaps to the exact target, because the last frame's time can pass maxTime.
            transform.position = pos;
        }
	}
}
