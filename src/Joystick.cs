/*
 * Steers the panda's Rigidbody2D with an on-screen stick. Start turns the screen edges into
 * world-space play bounds and places the stick base below them. Each frame Update rebuilds a ±0.8
 * drag square around the base and, while the knob is held, calls MovePanda to turn the pointer's
 * offset into a heading and a force. CheckBorders keeps the panda inside the bounds every frame.
 * StopMoving starts on release and is stopped by the next press, letting the last axis values
 * coast out; all input is skipped while the panda is tagged dead or frozen.
 */
using UnityEngine;
using System.Collections;

public class joystick : MonoBehaviour {
	
	public GameObject panda;
	public GameObject joy;
	public GameObject panel;
	public GameObject exit;
	public GameObject retry;
	private float posX;
	private float posY;
	public float hAxis;
	public float vAxis;
	public float speedOfPanda;
	public Vector3 pandaVelocity = Vector3.zero;
	/// <summary>
	/// Fraction by which FixedUpdate pulls pandaVelocity toward zero on each physics step, so a
	/// quarter of the value survives each step.
	/// </summary>
	private float pandaInertiaLevel = 0.75f;
	public float minX;
	public float maxX;
	public float minY;
	public float maxY;
	private Vector3 joyZero;
	private Vector3 zero;
	private Vector3 leftBottom;
	private Vector3 topRight;
	private Quaternion targetRot;
	private Ray ray;
	private RaycastHit hit;
	private bool rotating;
	public bool ballGrabbed;
	private float radAngle;
	private float degAngle;
	private float angleDiff;
	private float rotationSpeed = 3;
	private float rotationStartTime;
	private float rotationDiffTime;
	private float rotationDelay;
	/// <summary>
	/// Divisor for the velocity component that crossed a bound, so a bounce comes back at a quarter
	/// of the incoming speed.
	/// </summary>
	private float bounceValue = 4f;
	public bool pause;
	private drawSky _drawSkyScript;
	private panda _pandaScript;
	public GUIHandler guiHandler;
    /// <summary>
    /// Counts down in Update. The stick base can only be moved while it is at or below zero, and
    /// both a move and a mouse release reset it to 0.35 s.
    /// </summary>
    private float moveTimer;
    private slowmo slowmo;

    void Start () 
	{
        slowmo = GameObject.Find("slowmo").GetComponent<slowmo>();
        guiHandler = GameObject.Find("GUIHandler").GetComponent<GUIHandler>();
        pause = false;
		ballGrabbed = false;
		_drawSkyScript = Camera.main.GetComponent<drawSky>();
		_pandaScript = panda.GetComponent<panda>();
		rotating = true;
		rotationDelay = 0.005f;
		// The lower bound starts heightOffset pixels above the screen's bottom edge and the upper
		// bound at 90% of screen height. Both are then pulled inward, by 0.7 at the sides and top
		// and 0.4 at the bottom.
		leftBottom = Camera.main.ScreenToWorldPoint (new Vector3 (0, _drawSkyScript.heightOffset, 0));
		leftBottom = new Vector3 (leftBottom.x+0.7f, leftBottom.y+0.4f, 0);
		topRight = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, Screen.height*0.9f, 0));
		topRight = new Vector3 (topRight.x-0.7f, topRight.y-0.7f, 0);
        // The base is centred between the side bounds and 4 units below the lower bound; the z set
        // here is replaced by the stick's own z, so only x and y change.
        joyZero = new Vector3(
            (leftBottom.x + topRight.x) / 2,
            leftBottom.y - 4,
            -7.1f
        );
        joyZero.z = joy.transform.position.z;
        joy.transform.position = joyZero;
		zero = new Vector3 (joy.transform.position.x, joy.transform.position.y, joy.transform.position.z);
		minX = transform.position.x-0.8f;
		maxX = transform.position.x+0.8f;
		minY = transform.position.y-0.8f;
		maxY = transform.position.y+0.8f;
    }

	void FixedUpdate()
	{
		// Exponential decay: a component of 4 becomes 1 and then 0.25 over two steps. Lerping as
		// Vector2 drops z.
		pandaVelocity = Vector2.Lerp(pandaVelocity, Vector2.zero, pandaInertiaLevel);
	}
	
	void OnMouseDown()
	{
		ballGrabbed = true;
		// A new press ends the coast-out left from the last release, so the two movements don't
		// stack.
		StopCoroutine ("StopMoving");
		ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		StartCoroutine ("MovePanda");
	}

    void OnMouseUp()
    {
        ballGrabbed = false;
        StartCoroutine("StopMoving");
    }
	
	void DebugControl() {
		pandaVelocity = panda.transform.up * speedOfPanda;
		// Keyboard steering: the normalized axes times 1.3 × speed, applied as force scaled by
		// deltaTime × 60 and the slow-motion multiplier.
		Vector2 debugPandaVelocity = (new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"))).normalized * speedOfPanda*1.3f;
        float tm = slowmo.timeMultiplier;
        panda.GetComponent<Rigidbody2D>().AddForce(debugPandaVelocity * Time.deltaTime * 60f*tm);

		float angle = Mathf.Atan2(debugPandaVelocity.y, debugPandaVelocity.x) * Mathf.Rad2Deg;
		// Subtracting 90 makes transform.up point along the angle: input (0,1) gives 90°, so
		// rotation 0 and up along +y. The heading eases 10% toward it on each call.
		Quaternion targetRot = Quaternion.Euler(new Vector3(0, 0, angle-90));
		panda.transform.rotation = Quaternion.Lerp(panda.transform.rotation, targetRot, 0.1f);
    }

    void Update () 
	{
        // While the panda is dead or frozen, border clamping, clicks and stick movement all stop.
        if (panda.tag == "dead" || panda.tag == "frozen")
        {
            return;
        }
		moveTimer -= Time.deltaTime;
		zero = new Vector3 (joy.transform.position.x, joy.transform.position.y, joy.transform.position.z);
		// The drag square follows the base, which a click on an earlier frame may have moved.
		minX = joy.transform.position.x-0.8f;
		maxX = joy.transform.position.x+0.8f;
		minY = joy.transform.position.y-0.8f;
		maxY = joy.transform.position.y+0.8f;
        CheckBorders();

        pause = guiHandler.pause;

        if (Input.GetMouseButtonDown(0))
        {
            StopCoroutine("StopMoving");
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // ukladanie joysticka
            if (-1.5f < ray.origin.x && ray.origin.x < 1.5f)
            {
                // Clicks inside the world rectangle x in (-1.5, 1.5), y in (-7.8, -6.38) move the
                // base there, at most once per 0.35 s and never while the GUI is paused.
                if (-6.38f > ray.origin.y && ray.origin.y > -7.8f)
                {
                    if (moveTimer <= 0 && !guiHandler.pause)
                    {
                        joy.transform.position = new Vector3(ray.origin.x, ray.origin.y, joy.transform.position.z);
                        moveTimer = 0.35f;
                    }
                }
            }
            // This is a 3D raycast; grabbing needs a collider tagged "galka" under the pointer.
            if (Physics.Raycast(ray, out hit) && hit.transform.tag == "galka")
            {
                ballGrabbed = true;
                if (panda.tag == "dead")
                {
                    Time.timeScale = 1;
                    Application.LoadLevelAsync("panda");
                }

            }
            else
            {

            }
        }

        // While the knob is held, the ray is refreshed every frame so MovePanda reads the current
        // pointer.
        if (ballGrabbed)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            StartCoroutine("MovePanda");
        }

        if (Input.GetMouseButtonUp(0))
        {
            // Resetting the timer here blocks a base move for 0.35 s after any release.
            moveTimer = 0.35f;
            return;
        }
    }

	void MovePanda() {
        Debug.Log("phase 1");
		posX = ray.origin.x;
		posY = ray.origin.y;

        // The pointer is clamped to the square and the axes are scaled to [-1, 1]. A pointer 0.4
        // right of and 0.8 above the base gives hAxis 0.5 and vAxis 1.
        if (posX > maxX)
			posX = maxX;
		if (posX < minX)
			posX = minX;
		hAxis = (posX - joy.transform.position.x) / 0.8f;
		if (posY > maxY)
			posY = maxY;
		if (posY < minY)
			posY = minY;
		vAxis = (posY - zero.y) / 0.8f;
		// If either axis is exactly zero, as in a purely horizontal or vertical drag, no force,
		// rotation or knob move is applied.
		if (vAxis != 0 && hAxis != 0) {
			// The knob's shown offset is capped at a radius of 0.75, while the axes use the 0.8
			// square.
			Vector2 temp = Vector2.ClampMagnitude (new Vector2 (posX - joy.transform.position.x, posY - joy.transform.position.y), 0.75f);
			transform.localPosition = new Vector3 (temp.x, temp.y, transform.localPosition.z);
			RotatePanda ();
			pandaVelocity = panda.transform.up * speedOfPanda;
			Vector2 joystickAxis = new Vector2(hAxis, vAxis).normalized;
			// Each component is scaled by tan(|normalized axis| × 0.7570103). For hAxis 0.5 and
			// vAxis 1 the normalized axis is (0.447, 0.894), giving factors of about 0.35 and
			// 0.81.
			pandaVelocity.x *= Mathf.Tan(Mathf.Abs(joystickAxis.x) * 0.7570103f);
			pandaVelocity.y *= Mathf.Tan(Mathf.Abs(joystickAxis.y) * 0.7570103f);
			// Force grows with squared deflection: 1.25 in the example above, and at most 2 in a
			// corner of the square.
			float sqrDistance = new Vector2 (hAxis, vAxis).sqrMagnitude;
            float tm = slowmo.timeMultiplier;

            panda.GetComponent<Rigidbody2D>().AddForce(pandaVelocity * sqrDistance * Time.deltaTime * 60f*tm);

            rotationDiffTime = Time.time - rotationStartTime;

			if (rotationDiffTime >= rotationDelay) {
				rotating = true;
				rotationStartTime = Time.time;
			}
		}
		// This runs even when no force was applied and passes the clamped pointer position.
		panda.GetComponent<panda> ().moveDelta = new Vector3 (posX, posY);
	}

	void CheckBorders() {
		// A panda past a bound is snapped back onto it, and that velocity component is reversed at
		// a quarter speed: vx -8 at the left edge becomes +2.
		Vector3 pandaVelocityTemp = panda.GetComponent<Rigidbody2D> ().velocity;
		if (panda.transform.position.x < leftBottom.x) {
            panda.GetComponent<Rigidbody2D> ().velocity = new Vector3 (-pandaVelocityTemp.x / bounceValue, pandaVelocityTemp.y, pandaVelocityTemp.z);
			panda.transform.position = new Vector3 (leftBottom.x, panda.transform.position.y, panda.transform.position.z);
		}
		if (panda.transform.position.y < leftBottom.y) {
            panda.GetComponent<Rigidbody2D> ().velocity = new Vector3 (pandaVelocityTemp.x, -pandaVelocityTemp.y / bounceValue, pandaVelocityTemp.z);
			panda.transform.position = new Vector3 (panda.transform.position.x, leftBottom.y, panda.transform.position.z);
		}
		if (panda.transform.position.x > topRight.x) {
            panda.GetComponent<Rigidbody2D> ().velocity = new Vector3 (-pandaVelocityTemp.x / bounceValue, pandaVelocityTemp.y, pandaVelocityTemp.z);
			panda.transform.position = new Vector3 (topRight.x, panda.transform.position.y, panda.transform.position.z);
		}
		if (panda.transform.position.y > topRight.y) {
            panda.GetComponent<Rigidbody2D> ().velocity = new Vector3 (pandaVelocityTemp.x, -pandaVelocityTemp.y / bounceValue, pandaVelocityTemp.z);
			panda.transform.position = new Vector3 (panda.transform.position.x, topRight.y, panda.transform.position.z);
		}
	}

	IEnumerator StopMoving() {
		float st = Time.time;
		while (true) {
			float ct = Time.time - st;
			// The move is in the panda's local space and fades linearly to zero over one second,
			// since Lerp clamps ct. After that the loop idles until a press stops it; only
			// position is clamped here.
			panda.transform.Translate (new Vector3 (hAxis * speedOfPanda * Time.deltaTime * Mathf.Lerp (1, 0, ct), vAxis * speedOfPanda * Time.deltaTime * Mathf.Lerp (1, 0, ct), 0));
			if (panda.transform.position.x < leftBottom.x) {
				panda.transform.position = new Vector3 (leftBottom.x, panda.transform.position.y, panda.transform.position.z);
			}
			if (panda.transform.position.y < leftBottom.y) {
				panda.transform.position = new Vector3 (panda.transform.position.x, leftBottom.y, panda.transform.position.z);
			}
			if (panda.transform.position.x > topRight.x) {
				panda.transform.position = new Vector3 (topRight.x, panda.transform.position.y, panda.transform.position.z);
			}
			if (panda.transform.position.y > topRight.y) {
				panda.transform.position = new Vector3 (panda.transform.position.x, topRight.y, panda.transform.position.z);
			}
			yield return null;
		}
	}

	void RotatePanda() {
		// Points the panda along the stick direction with the same -90 offset that DebugControl
		// uses.
		float angle = Mathf.Atan2(vAxis, hAxis) * Mathf.Rad2Deg;
		panda.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle-90));
		rotating = false;
		rotationStartTime = Time.time;
	}

    
}
