using UnityEngine;
using System;
using System.Collections;

public class ServerComunication {

	public static string adStoreLink;
	public static event Action<Texture2D> onAdRecieved;
	public static event Action onNewVersion;

	/// <summary>
	/// The server answers {"image": picture's address, "link": store link}. A failed request is
	/// logged and raises nothing.
	/// </summary>
	public static IEnumerator getAds() {
		WWW www = new WWW("http://www.levels.example/services?method=getAds");
		yield return www;
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.Log("getAds failed " + www.error);
			yield break;
		}
		JSONObject json = new JSONObject(www.text);
		WWW image = new WWW(json["image"].ToString().Replace("\"", string.Empty));
		yield return image;
		if (!string.IsNullOrEmpty(image.error)) {
			Debug.Log("getAds image failed " + image.error);
			yield break;
		}
		adStoreLink = json["link"].ToString().Replace("\"", string.Empty);
		if (onAdRecieved != null) {
			onAdRecieved(image.texture);
		}
	}
}
