/*
 * Widens and shifts this object along x to fit the camera's aspect, recomputed every frame.
 */
using UnityEngine;

public class TilemapHandler : MonoBehaviour {
    void Start() {
        Stretch();
    }

    void Update() {
        Stretch();
    }

    void Stretch() {
        float orthoSize = 4f / 3f;

        float cameraAspect = Camera.main.aspect;
        float initialPosition = -11.53f;
        float initialScale = 1f;

        // At 16:9 the aspect exceeds 4:3 by about 0.444, giving x about -14.33 and scale about
        // 1.25. At 4:3 the base values -11.53 and 1 stay unchanged.
        float position = initialPosition - (cameraAspect - orthoSize) * 6.31f;
        float newSize = initialScale + (cameraAspect - orthoSize) * 0.57f;

        transform.position = new Vector3(position, transform.position.y, transform.position.z);
        transform.localScale = new Vector3(newSize, transform.localScale.y, transform.localScale.z);
    }
}
