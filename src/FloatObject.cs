using UnityEngine;

public class FloatObject : MonoBehaviour
{	
	bool randomSeed = true;
	float seed;
	Vector3 initialPos;
	// Use this for initialization
	void Start()
	{
		if ( randomSeed )
		{
			// Random phase so several floating objects do not bob in sync.
			seed = Random.Range( 0, 32768 );
		}
		initialPos = transform.position;
	}
	
	// Update is called once per frame
	void Update()
	{
		
		// x moves with period 2π seconds and y at half that speed, each within ±0.2 units.
		transform.position = new Vector3( initialPos.x + Mathf.Sin( Time.time + seed ) * ( 0.2f ), initialPos.y + Mathf.Sin( ( seed + Time.time ) / 2 ) * ( 0.2f ), initialPos.z );
	}
}
