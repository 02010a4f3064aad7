/*
 * Spawns a batch of ten shooting stars just off the left or right screen edge, moves each one with
 * its own coroutine and fades the whole batch out over ten seconds before replacing it. Start and
 * NewShootingStars both fill _shootingStar through GenerateStar, start one ShootingStar coroutine
 * per star, reset the shared startTime clock and schedule NewShootingStars again ten seconds
 * later, so the cycle repeats.
 */
using System.Collections;
using UnityEngine;

public class AnimatedSky : MonoBehaviour
{
	public GameObject starlet1;
	public GameObject starlet2;
	public GameObject starlet3;
	public GameObject starlet4;

	public bool drawFar;
	GameObject[] _shootingStar;

	int sp;
	int rnd;
	int shootingStarsCnt;
	float x;
	float y;
	float z;
	float angle;

	// Use this for initialization
	private void Start()
	{
		shootingStarsCnt = 10;
		_shootingStar = new GameObject[shootingStarsCnt];
		for (int i = 0; i < shootingStarsCnt; i++)
		{
			_shootingStar[i] = GenerateStar();
			_shootingStar[i].tag = "starlet1";
			StartCoroutine("ShootingStar", _shootingStar[i]);
		}

		startTime = Time.time;

		Invoke("NewShootingStars", 10);
	}

	private IEnumerator ShootingStar(GameObject s)
	{
		while (true)
		{
			// Speed is re-rolled every frame, between 0.1 and 5 units per second, along the star's
			// local up axis, which GenerateStar has rotated toward the screen.
			s.transform.Translate(Vector3.up * Time.deltaTime * Random.Range(.1f, 5f));

			curTime = Time.time - startTime;
			// Alpha follows the shared batch clock: at 5 s it is 0.5, and at 10 s it reaches 0,
			// just as the next batch replaces it.
			s.GetComponent<Renderer>().material.color = new Color(s.GetComponent<Renderer>().material.color.r, s.GetComponent<Renderer>().material.color.g, s.GetComponent<Renderer>().material.color.b,
				Mathf.Lerp(1, 0, curTime * 0.1f));

			yield return null;
		}
	}


	private void NewShootingStars()
	{
		foreach (GameObject star in _shootingStar)
		{
			StopCoroutine("ShootingStar");
			Destroy(star.GetComponent<Renderer>().material);
			Destroy(star.gameObject);
		}

		for (int i = 0; i < shootingStarsCnt; i++)
		{
			_shootingStar[i] = GenerateStar();
			StartCoroutine("ShootingStar", _shootingStar[i]);
		}

		startTime = Time.time;

		Invoke("NewShootingStars", 10);
	}

	private GameObject GenerateStar()
	{
		z = 11f;
		if (drawFar) z = 35f;

		GameObject _star = null;
		// sp is 1 or 2 because the int overload of Random.Range excludes its max. With 1 the star
		// starts left of the screen with a negative z angle, so it heads right; with 2 it starts
		// right of the screen and heads left. rnd picks one of the four prefabs the same way.
		sp = Random.Range(1, 3);
		rnd = Random.Range(1, 5);

		if (sp == 1)
		{
			x = Random.Range(-1.5f, 0) * Screen.width;
			y = Random.Range(0, Screen.height);
			angle = Random.Range(-180f, 0f);
		}

		if (sp == 2)
		{
			x = Random.Range(1, 1.5f) * Screen.width;
			y = Random.Range(0f, Screen.height);
			angle = Random.Range(0f, 180f);
		}

		startPos = Camera.main.ScreenToWorldPoint(new Vector3(x, y, z));

		switch (rnd)
		{
			case 1:
			_star = Instantiate(starlet1, startPos, Quaternion.Euler(0, 0, angle));
			break;
			case 2:
			_star = Instantiate(starlet2, startPos, Quaternion.Euler(0, 0, angle));
			break;
			case 3:
			_star = Instantiate(starlet3, startPos, Quaternion.Euler(0, 0, angle));
			break;
			case 4:
			_star = Instantiate(starlet4, startPos, Quaternion.Euler(0, 0, angle));
			break;
		}
		_star.tag = "starlet1";

		return _star;
	}

	float startTime;
	float curTime;
	Vector3 startPos;
}
