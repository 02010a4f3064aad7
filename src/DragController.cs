/*
 * Steers the panda's Rigidbody2D each frame from touch, mouse or keyboard axes, picking the scheme
 * from LogicContainer.inputMethod: 1 follows the pointer, 2 eases a stored velocity and 3 reads
 * the Horizontal and Vertical axes. Each scheme adds a force scaled by deltaTime, 60 and the
 * slowmo time multiplier, and sets the rotation target that Update eases toward unless the GUI is
 * paused. Start must run first: it sets speed, drag and mass from the saved control level and
 * measures the world-space area that CheckBorders keeps the panda inside.
 */
using UnityEngine;

public class DragController : MonoBehaviour
 {

	public GameObject panda;

	Vector2 vel;

	drawSky _drawSkyScript;
	panda _pandaScript;

	public slowmo slowmo;

	joystick _joystick;

	Vector2 input;

    Vector3 leftBottom;
    Vector3 topRight;

	Vector3 previousFrameMousePosition;

	[SerializeField] bool immediateMode;

	[SerializeField] bool release;

	GUIHandler _GUIHandler;

	public GameObject infoPanel;

	int control;

	int touchLength;
	float touchLerpValue;

	// Use this for initialization
	void Start ()
	{
		touchLerpValue = 0.75f;

		// Saved control level, default 1; a higher level raises speed, drag and the force cap and
		// lowers mass.
		control = PlayerPrefs.GetInt ("panda_control", 1);
		slowmo = GameObject.Find ("slowmo").GetComponent<slowmo>();
		_GUIHandler = GameObject.Find ("GUIHandler").GetComponent<GUIHandler> ();
		
		vel = Vector2.zero;
		
		_drawSkyScript = Camera.main.GetComponent<drawSky>();
		_pandaScript = panda.GetComponent<panda>();
		// The play area runs from heightOffset pixels above the screen bottom up to 90% of the
		// screen height, converted to world units and inset 0.7 at the sides and top and 0.4 at
		// the bottom.
		leftBottom = Camera.main.ScreenToWorldPoint(new Vector3(0f, _drawSkyScript.heightOffset,0f));
        leftBottom = new Vector3(leftBottom.x + 0.7f, leftBottom.y + .4f, 0f);

        topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height * 0.9f, 0f));
        topRight = new Vector3(topRight.x - 0.7f, topRight.y - 0.7f, 0f);

		previousFrameMousePosition = Input.mousePosition;

		Debug.Log("control: " + control);

		// Replaces the field's initial 30: control 1 with panda_speed 1 gives 10 + 0 + 8 + 1 = 19,
		// and each further control level adds 10.
		speedOfPanda = 10 + 10 * ( control - 1 ) + 8 + PlayerPrefs.GetInt("panda_speed", 1) * 1f;

		// Control 1 gives drag 1.2 and mass 2.97.
		panda.GetComponent<Rigidbody2D>().drag = 1 + 0.2f * control;
		panda.GetComponent<Rigidbody2D>().mass = 3 - 0.03f * control;
	}

	public float speedOfPanda = 30f;

	void StandaloneControl ()
	{
		// Normalizing makes diagonal input no stronger than straight input, and the magnitude is
		// half of speedOfPanda.
		Vector2 targetVelocity = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")).normalized * speedOfPanda*0.5f;
		// Unlike the other schemes, this one runs without a slowmo object and then uses a
		// multiplier of 1.
		float tempSlowmo = 1;
		if (slowmo)
		tempSlowmo = slowmo.timeMultiplier;
		// The deltaTime*60 factor equals 1 at 60 fps and scales each frame's push by the frame's
		// length.
		panda.GetComponent<Rigidbody2D>().AddForce (targetVelocity*Time.deltaTime*60*tempSlowmo*1.5f);
		
		float angle = Mathf.Atan2(targetVelocity.y, targetVelocity.x) * Mathf.Rad2Deg;

		// With no axis input the vector is zero, so the previous rotation target is kept.
		if (targetVelocity.magnitude > 1)
		target = Quaternion.Euler(new Vector3(0f, 0f, angle - 90f));
	}


	// Update is called once per frame
	void Update ()
	{
		// Pause handling
		if (infoPanel && infoPanel.GetComponent<SlidableWindow>().isVisible)
		{
			return;
		}
		
		
		// With no touch, no mouse button and release off, vel shrinks to 75% of itself each frame.
		if ( Input.touchCount == 0 && !Input.GetMouseButton(0) && !release )
				vel = Vector2.Lerp(vel, Vector2.zero, 0.25f);
		input = Vector2.zero;
			

			// A panda tagged frozen gets no force, turning or border check, though vel has already
			// decayed above.
			if (panda.CompareTag("frozen"))
				return;

		
		
		if ( LogicContainer.inputMethod == 1 )
		{
			ControlImmediate ();
		}
		
		if ( LogicContainer.inputMethod == 2 )
		{
			ControlClassic ();
		}
		if ( LogicContainer.inputMethod == 3 )
		{
			StandaloneControl ();
		}
	
		// Each frame the rotation covers 30% of the remaining angle to target.
		if (!_GUIHandler.pause)
			panda.transform.rotation = Quaternion.Lerp(panda.transform.rotation, target, 0.3f);

		CheckBorders();
		
		// This is stored last, so GetDeltaPosition reports mouse movement since the end of the
		// previous Update.
		previousFrameMousePosition = Input.mousePosition;
		
	}
	
	void ControlImmediate ()
	{
		float tempSlowmo = slowmo.timeMultiplier;
		Vector3 curMove = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		Vector3 PandaVel;

		PandaVel = (curMove - panda.transform.position).normalized * speedOfPanda;
		PandaVel = PandaVel * Time.deltaTime * tempSlowmo * 60;

		// Caps the per-frame force at 4 + 6.5 * control, for example 10.5 at control 1.
		PandaVel = Vector2.ClampMagnitude(PandaVel, 4 + control * 6.5f);

		panda.GetComponent<Rigidbody2D>().AddForce (PandaVel);
	
		float angle = Mathf.Atan2(PandaVel.y, PandaVel.x) * Mathf.Rad2Deg;
		// Subtracting 90 degrees points the panda's local up axis, rather than its right axis,
		// along the movement.
		target = Quaternion.Euler(new Vector3(0f, 0f, angle - 90f));
	}
	
	Vector2 joyInput;
	public void SendJoystickData (Vector2 data)
	{
		joyInput = data;
	}

	void ControlClassic ()
	{
		Vector3 touchDelta = Input.touchCount > 0 ? (Vector3)Input.touches[0].deltaPosition : Vector3.zero;

		if (Input.touchCount == 0)
			inputLength = 0f;

		// inputLength counts the seconds that input is held and is reset to zero whenever no
		// finger touches.
		if ( Input.touchCount > 0 || Input.GetMouseButton(0) )
			inputLength += Time.deltaTime;

		// With touchLerpValue at 0.75, vel covers 75% of the gap to input each frame.
		if ( !_GUIHandler.pause )
		{
					// Snap to finger
					vel = Vector2.LerpUnclamped ( vel, input, touchLerpValue );

					float tempSlowmo = slowmo.timeMultiplier;
					panda.GetComponent<Rigidbody2D>().AddForce (vel*Time.deltaTime*60*tempSlowmo);
				
					float angle = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;
					
					target = Quaternion.Euler(new Vector3(0f, 0f, angle - 90f));
			CheckBorders();
		}
	}

	float inputLength;

	void CheckBorders ()
	{
		
			// check borders
			Vector3 curVel = panda.GetComponent<Rigidbody2D>().velocity;
			// Crossing an edge reverses that velocity component at a quarter of its size
			// (bounceValue 4), so -8 becomes 2, and puts the panda back on the edge.
			if (panda.transform.position.x < leftBottom.x)
			{
				panda.GetComponent<Rigidbody2D>().velocity = new Vector3(-curVel.x/bounceValue, curVel.y, curVel.z);
				panda.transform.position = new Vector3(leftBottom.x, panda.transform.position.y, panda.transform.position.z);
			}
			if (panda.transform.position.y < leftBottom.y)
			{
				panda.GetComponent<Rigidbody2D>().velocity = new Vector3(curVel.x, -curVel.y/bounceValue, curVel.z);
				panda.transform.position = new Vector3(panda.transform.position.x, leftBottom.y, panda.transform.position.z);
			}
			
			if (panda.transform.position.x > topRight.x)
			{
				panda.GetComponent<Rigidbody2D>().velocity = new Vector3(-curVel.x/bounceValue, curVel.y, curVel.z);
				panda.transform.position = new Vector3(topRight.x, panda.transform.position.y, panda.transform.position.z);
			}
			if (panda.transform.position.y > topRight.y)
			{
				panda.GetComponent<Rigidbody2D>().velocity = new Vector3(curVel.x, -curVel.y/bounceValue, curVel.z);
				panda.transform.position = new Vector3(panda.transform.position.x, topRight.y, panda.transform.position.z);
			}
	}

	Quaternion target = Quaternion.identity;

	float bounceValue = 4f;

	public Vector2 GetDeltaPosition ()
	{
		return Input.mousePosition - previousFrameMousePosition;
	}

	public void ToggleImmediate ()
	{
		immediateMode = !immediateMode;
	}
}
