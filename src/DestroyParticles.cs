using UnityEngine;

public class DestroyParticles : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Removes the object 3 seconds after Start, whether or not the particles have finished.
		Invoke ("DestroyParticle", 3.0f);
	}

	void DestroyParticle() {
		Destroy (gameObject);
	}
}
