/*
 * Builds the static jsonMapList of parsed level maps for the section chosen in
 * LevelScript.sectionID. Start gathers 30 levels. It takes each level from a text file in
 * Application.persistentDataPath when one exists, and otherwise from a bundled TextAsset under
 * Resources/Level. The two sources are kept in parallel arrays indexed by level. It then parses
 * every slot with SimpleJSON, so jsonMapList holds the maps only after Start has run.
 */
using SimpleJSON;
using System.IO;
using UnityEngine;

public class MapHandler : MonoBehaviour
{

	/// <summary>
	/// Holds one parsed map per level slot, with index i for level i+1. Each run of Start replaces
	/// it with a new array sized to currentLevelList.
	/// </summary>
	public static JSONNode[] jsonMapList;
	TextAsset[] section1LevelList;
	TextAsset[] section2LevelList;
	TextAsset[] section3LevelList;
	TextAsset[] section4LevelList;
	/// <summary>
	/// For each slot, at most one of currentLevelList and currentLevelListText is filled, because
	/// the file check picks one source per level.
	/// </summary>
	TextAsset[] currentLevelList;
	TextAsset mytxtData;

	string[] section1LevelListText;
	string[] section2LevelListText;
	string[] section3LevelListText;
	string[] section4LevelListText;
	string[] currentLevelListText;
	string mytxtDataText;
	// Use this for initialization
	void Start ()
	{
		// currentLevelList is assigned only in cases 1 to 4, so sectionID must be in that range
		// before the parse loop below reads its Length.
		switch (LevelScript.sectionID) {
		case 1:
			{
				section1LevelList = new TextAsset[30];
					section1LevelListText = new string[30];
					for (int i=0; i <30; i++) {					
						// A saved file takes precedence over the bundled asset. For section 1 at i
						// = 0, the code checks persistentDataPath + "/lv1_1.txt" and falls back to
						// Resources "Level/lv1_1" only when that file is absent.
						if(!File.Exists(Application.persistentDataPath+"/lv1_"+(i+1)+".txt")){
							mytxtData = Resources.Load<TextAsset> ("Level/lv1_" + (i + 1));
							if (mytxtData != null) {
								section1LevelList [i] = mytxtData;
							}
						}else {							
							mytxtDataText= readTextFile (Application.persistentDataPath+"/lv1_" + (i + 1) + ".txt");

							if (mytxtDataText != null) {
								section1LevelListText [i] = mytxtDataText;
							}
						}
					}
					currentLevelList = section1LevelList;
					currentLevelListText = section1LevelListText;
				}
				break;
		case 2:
				{
				section2LevelList = new TextAsset[30];
				section2LevelListText = new string[30];

				for (int i=0; i <30; i++) {
					if(!File.Exists(Application.persistentDataPath+"/lv2_"+(i+1)+".txt")){
							mytxtData = Resources.Load<TextAsset> ("Level/lv2_" + (i + 1));
							if (mytxtData != null) {
								section2LevelList [i] = mytxtData;
							}
						}else {					
						mytxtDataText= readTextFile (Application.persistentDataPath+"/lv2_" + (i + 1) + ".txt");
								
							if (mytxtDataText != null) {
								section2LevelListText [i] = mytxtDataText;
							}
						}
					}

					currentLevelList = section2LevelList;
					currentLevelListText = section2LevelListText;
					break;
				}
		case 3:
				{
					section3LevelList = new TextAsset[30];
					section3LevelListText = new string[30];
					
					for (int i=0; i <30; i++) {
					if(!File.Exists(Application.persistentDataPath+"/lv3_"+(i+1)+".txt")){
							mytxtData = Resources.Load<TextAsset> ("Level/lv3_" + (i + 1));
							if (mytxtData != null) {
								section3LevelList [i] = mytxtData;
							}
						}else {
						mytxtDataText= readTextFile (Application.persistentDataPath+"/lv3_" + (i + 1) + ".txt");
									
							if (mytxtDataText != null) {
								section3LevelListText [i] = mytxtDataText;
							}
						}
						
						
					}
					
					currentLevelList = section3LevelList;
					currentLevelListText = section3LevelListText;					
					break;
				}
		case 4:
				{
				section4LevelList = new TextAsset[30];
				section4LevelListText = new string[30];
					
					for (int i=0; i <30; i++) {
					if(!File.Exists(Application.persistentDataPath+"/lv4_"+(i+1)+".txt")){
							mytxtData = Resources.Load<TextAsset> ("Level/lv4_" + (i + 1));
							if (mytxtData != null) {
								section4LevelList [i] = mytxtData;
							}
						}else {					
						mytxtDataText= readTextFile (Application.persistentDataPath+"/lv4_" + (i + 1) + ".txt");

							if (mytxtDataText != null) {
								section4LevelListText [i] = mytxtDataText;
							}
						}
					}					
					currentLevelList = section4LevelList;
					currentLevelListText = section4LevelListText;
					break;
				}
		}		
					
		// A slot with a TextAsset is parsed from its text. Otherwise the string from the saved
		// file is used, and that string is still null when neither source existed for the level.
		jsonMapList = new JSONNode[currentLevelList.Length];
		for (int i=0; i<currentLevelList.Length; i++) {				
			if (currentLevelList [i] != null) {
				jsonMapList [i] = ProcessInboundData (currentLevelList [i].text);
			} else {
				jsonMapList [i] = ProcessInboundData (currentLevelListText [i]);
			}
			
			
			
		}
		
	}
	
	//Read file
	string readTextFile(string file_path)
	{

		// ReadLine strips line breaks and nothing is inserted between lines, so the whole file
		// comes back as one joined string.
		StreamReader inp_stm = new StreamReader(file_path);		
		string allString = string.Empty;
		
		while(!inp_stm.EndOfStream)
		{
			allString += inp_stm.ReadLine();
		}
		
		inp_stm.Close();

		
		return allString;
		
	}
	
	JSONNode ProcessInboundData (string data)
	{	
		return JSON.Parse (data);
		
	}

}
