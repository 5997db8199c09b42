/*
 * Drives the main menu. It applies the saved sound setting, hides the remove-ads and restore
 * buttons according to PlayerPrefs flags, and may request a server ad. Button clicks are passed on
 * to scene loads, IAPManager calls and ToastMessage popups. The "remove_ads" and "restore" flags
 * decide what Start shows and which buttons stay visible.
 */
using UnityEngine;
using System;

using SimpleJSON;
using UnityEngine.Purchasing;

public class MenuScript : MonoBehaviour {


	public static int gamePlayedCount=0;
	public GameObject dialogRemoveAds;
	public GameObject btRemoveAd;
	public GameObject toast;
	public GameObject btRestore;
	
	bool adOpened = false;
	int soundOn;
	// Use this for initialization
	void Start () {				
		checkSoundState ();
		
		if (PlayerPrefs.GetInt ("remove_ads", 0) == 0) {
			AdsManager.Instance.RequestBanner();
			AdsManager.Instance.RemoveBanner();		
					}
		
		if (PlayerPrefs.GetInt ("remove_ads", 0) == 1) {
			btRemoveAd.SetActive(false);        
        }
		
		if(PlayerPrefs.GetInt("restore",0)==1){
            btRestore.SetActive(false);
        }
		// Random.Range with int arguments excludes its upper bound, so only values 51 to 99 pass.
		// That opens an ad on about 49 of every 100 menu starts.
		if (UnityEngine.Random.Range (0, 100) > 50) {
			openAds ();
		}
		
		
	}
	
	void OnApplicationPause (bool pauseStatus)
	{
		
	}
	void Awake ()
	{
		
	}
	// Update is called once per frame
	void Update () {
	}
	public void restorePurchase(){
		IAPManager.Instance.RestorePurchases(onRestorePurchase);
	}
	
	//OPEN ADS

	void openAds(){
		// adOpened stops this menu instance from making a second server ad request, and no request
		// is made once "remove_ads" is 1.
		if (PlayerPrefs.GetInt ("remove_ads", 0) == 0 && !adOpened) {
			adOpened = true;
			StartCoroutine (ServerComunication.getAds ());			
		}
		
	}
	
	void onRestorePurchase(){
		toast.GetComponent<ToastMessage>().show("Restore Successed!");
		// Because "restore" is saved as 1 right here, the restore check below always hides
		// btRestore.
		PlayerPrefs.SetInt("restore", 1);
        PlayerPrefs.Save();
		if (PlayerPrefs.GetInt ("remove_ads", 0) == 1) {
			btRemoveAd.SetActive(false);        
        }
		
		if(PlayerPrefs.GetInt("restore",0)==1){
            btRestore.SetActive(false);
        }
	}
	
	void OnEnable() {
		// Subscribing in OnEnable and unsubscribing in OnDisable means ServerComunication only
		// calls these handlers while the menu is enabled.
		ServerComunication.onAdRecieved += adRecieved;
		ServerComunication.onNewVersion+= newversion;
	}
	
	void OnDisable() {
		ServerComunication.onAdRecieved -= adRecieved;
		ServerComunication.onNewVersion-= newversion;
	}
	
	void newversion(){
	}

	void adRecieved(Texture2D texture){
		print("adRecieved");
	}

	public void openStoreAd(){
		
		Application.OpenURL (ServerComunication.adStoreLink);
	}
	
	public void closeAd(){		
	}
	
	public void purchaseFail(){
		
		toast.GetComponent<ToastMessage>().show("Click Restore Purchase");
	}

		
	public void removeAd(){
		toast.GetComponent<ToastMessage>().show("Purchase Successed!");
		dialogRemoveAds.SetActive(false);
		btRemoveAd.SetActive(false);

	}
	public void playDemo(){
		Application.LoadLevel("PlayScene");
	}
	
	public void playLastLevel(){
		// The intro flag defaults to 0, so a player who has never stored it is sent to IntroScene
		// first.
		int introSceneStatus = PlayerPrefs.GetInt (Constant.INTRO_SCENE_PLAYED, 0);
		if(introSceneStatus==0){
			Application.LoadLevel ("IntroScene");
			
		}else{
			Application.LoadLevel ("LevelScene");
			
		}		
		
	}
	public void playClickSound(){
		gameObject.GetComponent<AudioSource>().Play();
		
	}
	
	
	public void openSectionScene(){
		Application.LoadLevel ("SectionScene");
	}
		
	public void openDialogRemoveAds(){
		dialogRemoveAds.GetComponent<UIScaleAnimation> ().open ();
	}
	
	public void closeDialogRemoveAds(){
		dialogRemoveAds.GetComponent<UIScaleAnimation> ().close ();
	}
	
	public void purchaseAds(){
		

		IAPManager.Instance.BuyNoAds ();
		
		
	}

	public void checkSoundState(){	
		// soundOn defaults to 1, so sound stays at full volume unless the setting was saved as 0.
		soundOn=	PlayerPrefs.GetInt ("soundOn", 1);
		
		if (soundOn == 0) {
			AudioListener.volume = 0f;
		} else {
			AudioListener.volume = 1f;
		}

	}
}
