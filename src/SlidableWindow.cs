/*
 * Slides a panel vertically between a shown position at local y 0 and a hidden one at 1300,
 * closing the fraction animValue of the remaining gap each frame. Show and Hide only flip
 * isVisible, and CheckIfTouchedOutside hides the window when a tap or click hits no UI element.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class SlidableWindow : MonoBehaviour {

	public bool isVisible;
	[SerializeField] bool hideIfTouchedOutside;
	[SerializeField] GameObject panel;
	Vector3 touchPosWorld;
	Ray ray;
	RaycastHit hit;
	[Range(0f,1f)]
	[SerializeField] float animValue = .15f; 
	
	// Update is called once per frame
	public void Update () {
		
		float target=1300;
		if(isVisible){
			target = 0;
		}
		if(Mathf.Abs(transform.localPosition.y)-target<5 || target - Mathf.Abs(transform.localPosition.y)  < 5)
		transform.localPosition = new Vector3( 0 , Mathf.Lerp(transform.localPosition.y , target , animValue));
		
	}
	
	public void Show () {
		isVisible = true;
	}

	public void Hide () {
		isVisible = false;
	}
	
	void CheckIfTouchedOutside(){
		if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetMouseButton(0)){
			PointerEventData pointerEventData = new PointerEventData(EventSystem.current);
			pointerEventData.position = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
			List <RaycastResult> raycastResultList = new List <RaycastResult>();
			EventSystem.current.RaycastAll(pointerEventData, raycastResultList);
			if(raycastResultList.Count == 0){
				Hide();
			}
		}
	}
	
}
