/*
 * Moves the object in a circle of radius distance around its parent's origin while it also spins
 * about Z.
 */
using UnityEngine;

public class RotateAroundSin : MonoBehaviour {
    [SerializeField]
    float distance = 1;
    [SerializeField]
    float speed = 50;
    [SerializeField]
    float rotationSpeed = 35;
    float rotation;

    [SerializeField]
    int sign = 1;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {


        // sign sets the orbit direction; at a speed of 50, one orbit takes 360/50 = 7.2 seconds.
        rotation += Time.deltaTime * speed*sign;
        Quaternion Quat = Quaternion.AngleAxis(rotation,Vector3.forward);

        transform.localPosition = Quat*Vector3.right*distance;
     

        transform.Rotate(0,0, Time.deltaTime * rotationSpeed);

    }
}
