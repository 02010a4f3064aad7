/*
 * Scatters 50 star prefabs over the upper part of the screen under starfield. Unless staticSky is
 * set, it shifts them a little each physics step as the object named "panda" moves, giving a
 * parallax look. Awake builds the stars and finds the panda, Start records the panda's first
 * position, and FixedUpdate moves the stars by how far the panda has moved since the last change.
 */
using UnityEngine;

public class drawSky : MonoBehaviour {
	public Transform starlet1;
	public Transform starlet2;
	public Transform starlet3;
	public Transform starlet4;
	
	private GameObject panda;
	
	int starsCnt = 50;

	public int availableHeight; 
	public int heightOffset;

	public bool staticSky;
	public bool drawFar;

	private Transform[] sky;

	private Vector3 oldPos, newPos, diffPos;
	
	public GameObject starfield;
	
	void Awake()
	{
		if (!staticSky) this.panda = GameObject.Find("panda");
		
		sky = new Transform[starsCnt];
		StartDrawing(sky);
	}

	// Use this for initialization
	void Start () 
	{
		if (!staticSky) oldPos = this.panda.transform.position;
	}
	
	void FixedUpdate () 
	{		
		if (!staticSky){
			//обновляем позицию панды
			if (this.panda) newPos = this.panda.transform.position;
			
			//если позиция панды изменилась, пересчитать координаты для звёздочек - обеспечить эффект параллакса
			if (!newPos.Equals (oldPos)){
				
				diffPos = new Vector3(newPos.x - oldPos.x, newPos.y - oldPos.y, 0); 
				
				for (int i = 0; i < starsCnt; i++) {
					
					//вычисляем фактор параллакса : 0.02..0.12
					float parallaxFactor = Random.Range(0.02f,0.12f);
					
					// The factor is re-rolled for each star on each step, so stars drift by
					// different amounts rather than keeping a fixed depth. For example, a move of
					// 1 unit shifts a star by 0.02 to 0.12.
					sky[i].Translate(diffPos*parallaxFactor);
					oldPos = newPos;
				}
				
			} //if newpos != oldpos
		}//if !staticSky
	}//update

	public void StartDrawing(Transform[] sky){
		int add = 0;
		float rndX, rndY;
		float localZ = 11;
		Transform childTransform;
		
		if (drawFar) localZ = 35;
		
		// Stars stay out of the bottom 30% of the screen and the top 140 pixels. At 1080 pixels
		// high the offset is 324 and availableHeight is 616, so y lands between 324 and 940.
		heightOffset = (int)(Screen.height * 0.30f);
		availableHeight = Screen.height - heightOffset - 140;
		
		// The four loops run 25, 15, 8 and 2 times, filling all 50 slots of sky in order from the
		// most to the least common prefab.
		for (int i = 0; i < starsCnt*0.5; i++) {
			
			rndX = Random.Range(0, Screen.width);
			rndY = Random.Range(0, availableHeight);
			
			childTransform = Instantiate(starlet1, Camera.main.ScreenToWorldPoint(new Vector3(rndX, rndY+heightOffset, localZ)), Quaternion.identity);			
			childTransform.transform.parent = starfield.transform;
			sky[add] = childTransform;
			add++;
		}
		
		for (int i = 0; i < starsCnt*0.3; i++) {
			
			rndX = Random.Range(0, Screen.width);
			rndY = Random.Range(0, availableHeight);
			
			childTransform = Instantiate(starlet2, Camera.main.ScreenToWorldPoint(new Vector3(rndX, rndY+heightOffset, localZ)), Quaternion.identity);
			childTransform.transform.parent = starfield.transform;
			sky[add] = childTransform;
			add++;			
		}
		
		for (int i = 0; i < starsCnt*0.16; i++) {
			
			rndX = Random.Range(0, Screen.width);
			rndY = Random.Range(0, availableHeight);
			
			childTransform = Instantiate(starlet3, Camera.main.ScreenToWorldPoint(new Vector3(rndX, rndY+heightOffset, localZ)), Quaternion.identity);
			childTransform.transform.parent = starfield.transform;
			sky[add] = childTransform;
			add++;
		}
		
		for (int i = 0; i < starsCnt*0.04; i++) {
			
			rndX = Random.Range(0, Screen.width);
			rndY = Random.Range(0, availableHeight);
			
			childTransform = Instantiate(starlet4, Camera.main.ScreenToWorldPoint(new Vector3(rndX, rndY+heightOffset, localZ)), Quaternion.identity);
			childTransform.transform.parent = starfield.transform;
			sky[add] = childTransform;
			add++;
		}
	}
}
