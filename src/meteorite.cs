/*
 * Moves a meteor from one of two top screen corners toward the panda object. It shows a countdown
 * label while its counter climbs from the shared static shootTime to zero, then turns to face the
 * panda each frame and moves forward. Once 10 plus meteoriteNumber seconds have passed since
 * Start, it flies straight on and is destroyed at 35 plus. The slowmo timeMultiplier scales the
 * countdown, the movement and the particle playback.
 */
using UnityEngine;

public class meteorite : MonoBehaviour
{
	public float speed;
	public float maneuver;
	public static float shootTime = -3f;
	public int meteoriteNumber;

	GameObject _panda;
	float startTime;
	float timeDiff = 0;
	float rotationStartTime;
	float rotationDiffTime;
	float angleDiff = 0;
	bool rotating;
	int startCorner;
	float meteorRot;
	public float speedMod = 0.5f;
	public float startSpeed = 2.0f;

	public GameObject shootTimeLabelTemplate;
	GameObject shootTimeLabel;

	float rotationDelay = 0.1f;

	public float shootTimeCounter = -3f;

	slowmo slowmo;
	
	void PlaySound()
	{
		GetComponent<AudioSource>().Play();
	}
	
	void Start()
	{
		Invoke("PlaySound", 5.0f);

		gameObject.name = "meteorite";
		slowmo = GameObject.Find("slowmo").GetComponent<slowmo>();
		if(!GameObject.Find("panda")){
			Destroy(gameObject);
			return;
		}
		int currentMap = GameObject.Find("PandaDatabase").GetComponent<PandaDatabase>().currentMap;
		// Maps come in tiers of five: maps 0–4 give 0.5 and maps 5–9 give 0.65. Maps 20 and above
		// keep the existing speedMod.
		switch((int)Mathf.Floor(currentMap/5f))
		{
			case 0: speedMod = 0.5f; break;
			case 1: speedMod = 0.65f; break;
			case 2: speedMod = 0.7f; break;
			case 3: speedMod = 0.8f; break;
		}
		shootTimeCounter = meteorite.shootTime;

		shootTimeLabel = Instantiate(shootTimeLabelTemplate, new Vector3(0,0,0.1f), Quaternion.identity);

		// Integer Random.Range excludes its maximum, so this picks 1 or 2.
		startCorner = Random.Range(1,3);

		switch (startCorner){
			case 1: meteorRot=215f; transform.position=Camera.main.ScreenToWorldPoint(new Vector3(0,Screen.height*.88f,10)); break;
			case 2: meteorRot=145f; transform.position=Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height*.88f,10)); break;
		}
		
		transform.rotation = Quaternion.Euler(0, 0, meteorRot);
		startTime = Time.time;
	
		// For example, startSpeed 2, meteoriteNumber 1 and speedMod 0.65 give a speed of 1.95.
		speed = (startSpeed + meteoriteNumber) * speedMod;
		
		rotating=true;
		_panda = GameObject.Find("panda");
		GetComponent<AudioSource>().Play();
		tag = "enemy";

		Vector3 pandaPoint = Vector3.zero;
		if(_panda != null){
			pandaPoint = GameObject.Find("panda").GetComponent<panda>().transform.position;
		}


		shootTimeLabel.transform.position = transform.position;
		shootTimeLabel.transform.position = Vector3.MoveTowards(shootTimeLabel.transform.position, Vector3.zero, 2);

		// A negative distance makes MoveTowards step 2 units away from the panda, so the meteor
		// starts further off screen.
		transform.position = Vector3.MoveTowards(transform.position, _panda.transform.position, -2);
	}
	
	bool actionDone = false;
	void NearMiss() {
		AchievementHandler.RegisterAction(AH_ActionType.Actions.meteorites, 1);
	}

	void Update()
	{
		if(Vector2.Distance(transform.position, _panda.transform.position) < 2 && !actionDone){
			actionDone = true;
			Invoke("NearMiss", 0.5f);
		}


		float timeMul = this.slowmo.timeMultiplier;

		GetComponent<ParticleSystem>().playbackSpeed = timeMul;


		// The label shows floor(1 - counter), so a counter of -2.5 shows 3.
		if(shootTimeCounter + Time.deltaTime <= 0 && shootTimeLabel != null){
			shootTimeCounter += Time.deltaTime * timeMul;
			shootTimeLabel.GetComponent<TextMesh>().text = Mathf.Floor(-shootTimeCounter + 1).ToString();
		}else {
			if(shootTimeLabel != null){
				Destroy(shootTimeLabel);
			}

			if(_panda.CompareTag("dead"))
			{
				Destroy(gameObject);
			}

			// Measured from Start, so the countdown also counts toward the 10-second window.
			timeDiff = Time.time - startTime;
			
			if(timeDiff > 10.0f + meteoriteNumber)
			{
				transform.Translate(Vector3.up * Time.deltaTime * 6.0f * timeMul);
				GetComponent<AudioSource>().Stop();

				if(timeDiff > 35.0f + meteoriteNumber)
				{
					Destroy(gameObject);
				}
			}
			else
			{
				if(tag != "frozen"){
					float dx = transform.position.x - _panda.transform.position.x;
					float dy = transform.position.y - _panda.transform.position.y;
					float angle = Mathf.Atan2(dy, dx);
					float aDeg = angle * Mathf.Rad2Deg;
			
					// Local up points at z + 90 degrees. Setting z to aDeg + 90 points up along
					// the line from the meteor to the panda, so Translate along up moves toward
					// it.
					angleDiff = (90+aDeg) - transform.rotation.eulerAngles.z;
					transform.Rotate(0,0,angleDiff);
					rotating = false;
					rotationStartTime = Time.time;
				}
				

				// A frozen meteor is not re-aimed. It drifts along its current heading and becomes
				// an enemy again once y drops below 2.
				if(tag == "frozen"){
					transform.Translate(Vector3.up * Time.deltaTime * 3.0f * timeMul);
					if(transform.position.y < 2f){
						tag = "enemy";
					}
				} else
				if(!rotating){
					transform.Translate(0, speed * Time.deltaTime * timeMul,0);
					rotationDiffTime = Time.time - rotationStartTime;
					
					if(rotationDiffTime >= rotationDelay){
						rotating = true;
						rotationStartTime = Time.time;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Removes the label if the meteor is destroyed before the countdown ends.
	/// </summary>
	void OnDestroy()
	{
		if(shootTimeLabel != null){
			Destroy(shootTimeLabel);
		}
	}
}
