using UnityEngine;

/// <summary>
/// The play screen's state that the level screen and the tiles read and write.
/// </summary>
public class GameScript : MonoBehaviour {

	public static int selectedLevel;
	public static bool isGameOver;
	public static bool hasRotateCount;
	public static int rotateCount;
	public static int rotated;
}
