using UnityEngine;
using UnityEngine.PostProcessing;

/// <summary>
/// Spins a wheel with the arrow keys and passes its rotation speed to the
/// material of a renderer that outputs motion vectors.
/// <b>Example Fields:</b>
/// <b>- Acceleration:</b> How much torque is applied per frame while a key is held.
/// <b>- Motion Vector Renderer:</b> Reference to the renderer that will be outputting motion vectors.
/// </summary>
public class ExampleWheelController : MonoBehaviour
{
	// Simulate a car's wheel turning
	public float acceleration;

	// Reference to the renderer that will be outputting motion vectors
	public Renderer motionVectorRenderer;

	// The game object's rigidbody
	private Rigidbody m_Rigidbody;

	/// <summary>
	/// Initializes the Rigidbody so we can apply physics to it, in this case
	/// we want to raise the max angular velocity to 100.
	/// </summary>
	void Start()
	{
		// Requires a Rigidbody on this object; Update uses it every frame.
		m_Rigidbody = GetComponent<Rigidbody>();
		// Raises the spin cap to 100 rad/s, the same figure wheelSpeed is divided by below.
		m_Rigidbody.maxAngularVelocity = 100f;
	}

	/// <summary>
	/// Check to see if the user is pressing an arrow key and if so then apply torque.
	/// Also if a motion vector renderer is assigned then we pass the amount
	/// of motion to its material here.
	/// </summary>
	void Update()
	{
		if (Input.GetKey(KeyCode.UpArrow))
		{
			// VelocityChange ignores mass, so each held frame adds acceleration rad/s about local
			// x, which makes the spin-up frame-rate dependent.
			m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0f, 0f), ForceMode.VelocityChange);
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0f, 0f), ForceMode.VelocityChange);
		}

		// Maps spin to about -1..1 at the cap; e.g. -40 rad/s gives 0.4, which the clamp then
		// limits to 0.25.
		var wheelSpeed = -m_Rigidbody.angularVelocity.x / 100f;
		if (motionVectorRenderer)
		{
			// Renderer.material gives this renderer its own material copy, so other users of the
			// shared material are unaffected.
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount,
				Mathf.Clamp(wheelSpeed, -0.25f, 0.25f));
		}
	}

	/// <summary>
	/// Shader property IDs used by this controller.
	/// </summary>
	static class Uniforms
	{
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}
}
