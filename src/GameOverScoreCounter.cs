using UnityEngine;

public class GameOverScoreCounter : MonoBehaviour {

	public int score;
	public int targetScore;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () {
		
		// Steps are 1% to 9% of targetScore, and at least 1, so the count-up takes about the same
		// time whatever the score is.
		score = (int) Mathf.MoveTowards( score, targetScore, Mathf.Max( 1, Random.Range(1,10)*(targetScore/100f) ) );
		GetComponent<TextMesh>().text = score.ToString();
	}
}
