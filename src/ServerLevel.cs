/*
 * Holds one level entry. The link, version and level have double quotes stripped, and the file
 * name and version key are stored as given. Plain get/set properties expose the values.
 */
using UnityEngine;

public class ServerLevel : MonoBehaviour {

	public string link;
	public string version;
	public string level;
	public string fileName;
	public string versionkey;
	public ServerLevel(string link, string version, string level, string fileName, string versionkey){
		this.link = link.Replace ("\"", string.Empty);
		// Backslashes are removed only from the link. A null link, version or level throws at
		// Replace.
		this.link = this.link.Replace("\\", string.Empty);
		this.version = version.Replace ("\"", string.Empty);
		this.level = level.Replace ("\"", string.Empty);
		this.fileName = fileName;
		this.versionkey = versionkey;
	} 

	public string FileName {
		get { return fileName;}
		set {fileName = value;}
	}
	public string Link {
		get { return link;}
		set {link = value;}
	}
	public string Version {
		get { return version;}
		set {version = value;}
	}
	public string Level {
		get { return level;}
		set {level = value;}
	}
}
