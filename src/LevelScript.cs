/*
 * Builds the level-select screen for the saved section and keeps downloaded level files in step
 * with a server. Start reads the section, sets its background and creates thirty level buttons
 * from saved scores. While the static check counter is below six, it fetches a JSON list of level
 * versions and starts one download coroutine per level whose stored version differs. Buttons call
 * playLevel with their index, and nextSection advances the static sectionID to the next unlocked
 * section before showing a transition object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelScript : MonoBehaviour
{
	public UIGrid levelGrid;
	public GameObject[] levelButtonPrefabs;
	/// <summary>
	/// Static, so the static setter and other instances share it; Start overwrites it from
	/// PlayerPrefs, defaulting to 1.
	/// </summary>
	public static int sectionID = 1;
	public UITexture sectionBg;
	public Texture[] bgList;

	public GameObject changeScene;
	public GameObject showScene;

	// Use this for initialization
	void Start ()
	{
		sectionID = PlayerPrefs.GetInt(Constant.SECTION_ID, 1);
		// Sections 1 to 5 map to bgList indices 0 to 4; any other value leaves the background as
		// the scene set it.
		switch(sectionID){
		case 1:
			sectionBg.mainTexture = bgList[0];
			break;
		case 2:
			sectionBg.mainTexture = bgList[1];
			break;
		case 3:
			sectionBg.mainTexture = bgList[2];
			break;
		case 4:
			sectionBg.mainTexture = bgList[3];
			break;
		case 5:
			sectionBg.mainTexture = bgList[4];
			break;
		}
		initLevelButtons(sectionID);
		
		if(PlayerPrefs.GetInt("remove_ads",0) == 0)
		{
			AdsManager.Instance.RemoveBanner();
		}
		if(checkLevelOnlineTime <6)
			StartCoroutine ("checkServerLevel");
	
	}
	/// <summary>
	/// Static, so it survives scene reloads; it is incremented only when checkServerLevel reaches
	/// its end, and the check stops once it has finished six times in this run.
	/// </summary>
	static public int checkLevelOnlineTime;
	string progress;
	List<ServerLevel> needUpdateLevel ;
	IEnumerator checkServerLevel() {		
		needUpdateLevel = new List<ServerLevel>();
		
		WWW www = new WWW("http://www.levels.example/services?method=getSaveFishMap&section="+sectionID);
		Debug.Log("request url "+www.url);
		while (!www.isDone) { progress = "downloaded " + (www.progress*100).ToString () + "%..."; yield return null; }

		JSONObject json = new JSONObject (www.text);
		if(json.HasField("server_level")){
			for (int i = 0; i < json["server_level"].Count; i++) {
				// The server version, with quotes stripped, is compared with the version saved
				// under a key built from the section and zero-based index, default "1"; for
				// example, section 2, entry 0 uses key LEVEL_VERSION + "2_0" and file "lv2_1.txt".
				if(!json["server_level"][i]["version"].ToString().Replace("\"",string.Empty).Equals(PlayerPrefs.GetString (Constant.LEVEL_VERSION + sectionID+"_"+i,"1")))
				{
					ServerLevel s = new ServerLevel(json["server_level"][i]["link"].ToString (),json["server_level"][i]["version"].ToString (),json["server_level"][i]["level"].ToString (),"lv"+sectionID+"_"+(i+1)+".txt",Constant.LEVEL_VERSION + sectionID+"_"+i);
					needUpdateLevel.Add(s);
				}
			}
			Debug.Log("needUpdateLevel  "+needUpdateLevel.Count);
			foreach (ServerLevel item in needUpdateLevel) {
				// Each download runs as its own coroutine, so the downloads proceed concurrently.
				StartCoroutine(downloadLevel(item));
			}
			
		}
		checkLevelOnlineTime ++;
	}
	
	IEnumerator downloadLevel(ServerLevel item) {		
		WWW www = new WWW(item.link);
		while (!www.isDone) { progress = "downloaded " + (www.progress*100).ToString () + "%..."; yield return null; }
		// On a request error nothing is written and the stored version stays old, so a later check
		// lists the level again.
		if(!string.IsNullOrEmpty(www.error))
			yield break;
		string fullPath = Application.persistentDataPath + "/"+item.fileName;
		System.IO.File.WriteAllBytes (fullPath, www.bytes);
		progress = "downloaded, unzipping...  "+Application.persistentDataPath+"/"+item.fileName;
		
		// The version is saved only after the file write returns.
		PlayerPrefs.SetString (item.versionkey, item.version);
		PlayerPrefs.Save ();
	}
	
	void initLevelButtons(int section){
		for (int i = 0; i < 30; i++) {
			// Zero means the level has no saved score.
			int score = PlayerPrefs.GetInt("level"+section+"_"+i,0);
			// Random.Range with ints excludes the upper bound, so this picks from the first five
			// prefabs, and the array needs at least five entries.
			int indx = Random.Range(0,5);
			GameObject pre = NGUITools.AddChild(levelGrid.gameObject,levelButtonPrefabs[indx]);
			pre.transform.Find("number").GetComponent<UILabel>().text = string.Empty+(i+1);



			UIButton b = pre.GetComponent<UIButton>();
			EventDelegate d = new EventDelegate(this,"playLevel");
			d.parameters[0].value = i;
			EventDelegate.Set(b.onClick,d);
			// Unplayed levels show the disable overlay and lose their collider, except index 0,
			// which stays open.
			if(score == 0)
			{
				pre.transform.Find("disable").gameObject.SetActive(true);
				if(i==0){
					//first button of section
					pre.transform.Find("disable").gameObject.SetActive(false);
				}
				else
					pre.transform.GetComponent<BoxCollider>().enabled = false;
			}
			else{
				pre.transform.Find("disable").gameObject.SetActive(false);
				// Any score at index 14 or higher sets the section 2 flag, 19 or higher section 3,
				// and 29 section 4; these keys do not depend on the current section.
				if(i>=14){
					PlayerPrefs.SetInt(Constant.BUY_SECTION_2,1);
					PlayerPrefs.Save();
				}
				if(i>=19){
					PlayerPrefs.SetInt(Constant.BUY_SECTION_3,1);
					PlayerPrefs.Save();
				}
				if(i>=29){
					PlayerPrefs.SetInt(Constant.BUY_SECTION_4,1);
					PlayerPrefs.Save();
				}

			}
			levelGrid.AddChild(pre.transform);
			pre.transform.localScale = new Vector3(1f,1f,1f);
			levelGrid.Reposition();
		}
	}
	void playLevel(int level){
		playClickSound ();
		GameScript.selectedLevel = level;
		Application.LoadLevel("PlayScene");
	}
	
	public void backToSection(){
		Application.LoadLevel("SectionScene");

	}
	public void goToHome()
	{
		Application.LoadLevel("MenuScene");
	}
	public void nextSection(){
		
		// Moves to the nearest later unlocked section from 2 to 4; for example, from 1 with only
		// section 3 unlocked it becomes 3. With none unlocked, or at 4 or higher, nothing changes.
		if (sectionID < 4) {

			if (sectionID == 1) {
				if (PlayerPrefs.GetInt(Constant.BUY_SECTION_2, 0) == 1) {
					sectionID += 1;
				} else if (PlayerPrefs.GetInt(Constant.BUY_SECTION_3, 0) == 1) {
					sectionID += 2;
				} else if (PlayerPrefs.GetInt(Constant.BUY_SECTION_4, 0) == 1) {
					sectionID += 3;
				} else {
					return;
				}
			} else if (sectionID == 2) {
				if (PlayerPrefs.GetInt(Constant.BUY_SECTION_3, 0) == 1) {
					sectionID += 1;
				} else if (PlayerPrefs.GetInt(Constant.BUY_SECTION_4, 0) == 1) {
					sectionID += 2;
				} else {
					return;
				}
			} else if (sectionID == 3) {
				if (PlayerPrefs.GetInt(Constant.BUY_SECTION_4, 0) == 1) {
					sectionID += 1;
				} else {
					return;
				}
			}
			changeScene.SetActive (true);
		}
	}
	
	public void changeSection(){
		// Persists the static value so Start reads it back after the scene reloads.
		setSectionID (sectionID);
		Application.LoadLevel("LevelScene");
		
	}
	// Update is called once per frame
	void Update ()
	{
	}

	public void disableShowScene(){
		showScene.SetActive (false);
	}
	
	public static void setSectionID(int id){
		sectionID = id;
		PlayerPrefs.SetInt(Constant.SECTION_ID,sectionID);
		PlayerPrefs.Save();
	}
	
	public static int getSectionID(){
		// Reads PlayerPrefs directly, which can differ from the static field until setSectionID
		// saves it.
		return PlayerPrefs.GetInt(Constant.SECTION_ID,1);
	}

	public void playClickSound(){
		// Needs an AudioSource on the same GameObject.
		GetComponent<AudioSource> ().Play ();
	}
	
}
