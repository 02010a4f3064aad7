/*
 * Pops the object's scale up and back along a half sine wave over duration seconds, then restores
 * the scale captured in Awake; calling StartAnim again restarts the pop.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Pops the text's scale up and back when an alert appears.
/// </summary>
public class AnimateText : MonoBehaviour {
    public float popScale = 1.5f;
    public float duration = 0.4f;

    private Vector3 baseScale;

    void Awake() {
        baseScale = transform.localScale;
    }

    public void StartAnim() {
        StopAllCoroutines();
        StartCoroutine(Pop());
    }

    IEnumerator Pop() {
        for (float t = 0f; t < duration; t += Time.deltaTime) {
            // At t = duration/2 the sine is 1, so the scale peaks at baseScale * popScale, which
            // is 1.5 times the base by default.
            transform.localScale = baseScale * (1f + (popScale - 1f) * Mathf.Sin(Mathf.PI * t / duration));
            yield return null;
        }
        transform.localScale = baseScale;
    }
}
