/*
 * Spins a UI element about its Z axis while enabled and hides it while disabled. Awake must run
 * first, because it caches the RectTransform, the Image and a single coroutine enumerator.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Percent.Tween
{
    public class RotateTween : MonoBehaviour {
        public float rotationSpeed;

        RectTransform thisTrans;
        Image image;

        System.Collections.IEnumerator rotateCoroutine;

        void Awake() {
            thisTrans = GetComponent<RectTransform>();
            image = GetComponent<Image>();
            // The enumerator is built once and reused, so stopping and restarting resumes the same
            // loop instead of creating a new one.
            rotateCoroutine = rotate();
        }

        public void enableRotation(bool isEnable) {
            if (isEnable) {
                StartCoroutine(rotateCoroutine);
                image.color = Color.white;
            } else {
                StopCoroutine(rotateCoroutine);
                // Rotation is hidden by turning the image transparent, so the GameObject stays
                // active.
                image.color = Color.clear;
            }
        }

        System.Collections.IEnumerator rotate() {
            while (true) {
                // The rotation step is applied once per frame, so rotationSpeed is in degrees per
                // frame. The visible speed therefore depends on frame rate.
                thisTrans.Rotate(0, 0, rotationSpeed);
                yield return null;
            }
        }
    }
}
