/*
 * Open and close only switch the object active or inactive, with no animation.
 */
using UnityEngine;

public class UIScaleAnimation : MonoBehaviour {

	public void open(){
		gameObject.SetActive(true);
	}

	public void close(){
		gameObject.SetActive(false);
	}
}
