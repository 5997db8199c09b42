/*
 * Puts the message into this object's UILabel, then shows the object.
 */
using UnityEngine;

public class ToastMessage : MonoBehaviour {

	public void show(string message){
		GetComponent<UILabel>().text = message;
		gameObject.SetActive(true);
	}
}
