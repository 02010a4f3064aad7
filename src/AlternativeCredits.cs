/*
 * Scrolls the credits by making every RectTransform in creditMeshes taller each frame, while this
 * object's z scale eases toward 1.
 */
using UnityEngine;

public class AlternativeCredits : MonoBehaviour
{
    [SerializeField] private RectTransform[] creditMeshes;
    float multiplier;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // This is 0.25 on every frame, so each mesh grows about 1.75 units in height per second.
        multiplier = Mathf.Lerp(0, 1f, 0.25f);


        transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, Mathf.Lerp(transform.localScale.z, 1, 0.15f));

        foreach(RectTransform rt in creditMeshes)
        {
            rt.sizeDelta = new Vector2(rt.sizeDelta.x, rt.sizeDelta.y + Time.deltaTime * 7f * multiplier);
        }
		
	}
}
