/*
 * Animates the player's panda by alternating between two sprites of a skin chosen from the
 * serialized `pandaGFX` list, with the skin index read from `PlayerPrefs` at start.
 */
using UnityEngine;

public class PandaAnim : MonoBehaviour {

	[SerializeField] public PandaGFX[] pandaGFX;

	private Sprite[] sprites = new Sprite[2];
	private int animFrame;
	private float animSpeed = 0.2f;
	private float counter;

	public int pandaNumber;

	void Start () {
		pandaNumber = PlayerPrefs.GetInt("selectedPanda", 0);
		SetSprites(pandaNumber);
	}
	
	// Update is called once per frame
	void Update () {
		counter += Time.deltaTime;
		// Animation stops once the object is tagged "dead"; the counter keeps growing but no frame
		// changes.
		if(!CompareTag("dead") && counter > animSpeed){
			animFrame ++;
			// Wraps the frame so it alternates 0, 1, 0, 1.
			animFrame %= sprites.Length;
			GetComponent<SpriteRenderer>().sprite = sprites[animFrame];
			counter = 0;
		}
	}

	/// <summary>
	/// `number` must be a valid index into `pandaGFX`; the renderer is reset to the first sprite.
	/// </summary>
	public void SetSprites(int number){
		sprites[0] = pandaGFX[number].a;
		sprites[1] = pandaGFX[number].b;
		GetComponent<SpriteRenderer>().sprite = sprites[0];
	}

	[System.Serializable] public class PandaGFX {
		public Sprite a;
		public Sprite b;
	}

}
