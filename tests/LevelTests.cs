/*
 * Checks the level screen. Each test puts progress into PlayerPrefs or level files into the fresh
 * data folder and server answers into the served folder, then opens LevelScene with Load. It then
 * drives the scene with Run commands and reads the result from scene objects, PlayerPrefs and
 * files.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Game
{
	/// <summary>
	/// Turns a one-based level number into the grid child at index number - 1, so button(1) is the
	/// first child; ElementAt throws if the grid has fewer children.
	/// </summary>
	static Transform button(int number)
	{
		return Find<UIGrid>().transform.Cast<Transform>().ElementAt(number - 1);
	}

	[Fact]
	public void StartShowsTheWorldAndLocksUnplayedLevels()
	{
		// Only level 4 of world 2 has a score, so the test expects level 1 and level 5, the one
		// after the scored level, open, and level 2 greyed with its collider off.
		PlayerPrefs.SetInt(Constant.SECTION_ID, 2);
		PlayerPrefs.SetInt("level2_4", 3);
		Load("LevelScene");
		LevelScript level = Find<LevelScript>();
		// bgList is indexed from zero, so world 2 expects its entry 1 as the background texture.
		Assert.Same(level.bgList[1], level.sectionBg.mainTexture);
		Assert.Equal(Enumerable.Range(1, 30).Select(i => i.ToString()), Find<UIGrid>().transform.Cast<Transform>().Select(b => b.Find("number").GetComponent<UILabel>().text));
		Assert.False(button(1).Find("disable").gameObject.activeSelf);
		Assert.True(button(1).GetComponent<BoxCollider>().enabled);
		Assert.False(button(5).Find("disable").gameObject.activeSelf);
		Assert.True(button(2).Find("disable").gameObject.activeSelf);
		Assert.False(button(2).GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void ScoresUnlockTheLaterWorlds()
	{
		// Each score is followed by a reload before the flags are read, so the flags must be set
		// while the scene starts: level 1-14 opens world 2, 1-28 world 3 and 1-29 world 4.
		PlayerPrefs.SetInt("level1_14", 1);
		Load("LevelScene");
		Assert.Equal(1, PlayerPrefs.GetInt(Constant.BUY_SECTION_2, 0));
		Assert.Equal(0, PlayerPrefs.GetInt(Constant.BUY_SECTION_3, 0));
		PlayerPrefs.SetInt("level1_28", 1);
		Load("LevelScene");
		Assert.Equal(1, PlayerPrefs.GetInt(Constant.BUY_SECTION_3, 0));
		Assert.Equal(0, PlayerPrefs.GetInt(Constant.BUY_SECTION_4, 0));
		PlayerPrefs.SetInt("level1_29", 1);
		Load("LevelScene");
		Assert.Equal(1, PlayerPrefs.GetInt(Constant.BUY_SECTION_4, 0));
	}

	[Fact]
	public void ChangedLevelsAreDownloadedAtMostSixTimesARun()
	{
		LevelScript.setSectionID(1);
		Serve("/services?method=getSaveFishMap&section=1", "{\"server_level\":[{\"level\":\"1\",\"version\":\"1\",\"link\":\"http:\\/\\/www.levels.example\\/lv1_1\"},{\"level\":\"2\",\"version\":\"2\",\"link\":\"http:\\/\\/www.levels.example\\/lv1_2\"},{\"level\":\"3\",\"version\":\"2\",\"link\":\"http:\\/\\/www.levels.example\\/lv1_3\"}]}");
		Serve("/lv1_1", "{\"level\":1}");
		Serve("/lv1_2", "{\"level\":2}");
		string saved = Path.Combine(Application.persistentDataPath, "lv1_2.txt");
		string unserved = Path.Combine(Application.persistentDataPath, "lv1_3.txt");
		// Level 3 is listed but nothing is served for its link, so the 404 must leave the level
		// file already on the device unchanged.
		File.WriteAllText(unserved, "{\"level\":3}");
		Load("LevelScene");
		Assert.Equal("{\"level\":3}", File.ReadAllText(unserved));
		Assert.Equal("1", PlayerPrefs.GetString(Constant.LEVEL_VERSION + "1_2", "1"));
		Assert.Equal("{\"level\":2}", File.ReadAllText(saved));
		Assert.Equal("2", PlayerPrefs.GetString(Constant.LEVEL_VERSION + "1_1", "1"));
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "lv1_1.txt")));

		// The version of level 1 is set back and the level 2 file removed so that the list differs
		// again; with the counter already at 6 the load must not download, and the file stays
		// missing.
		PlayerPrefs.SetString(Constant.LEVEL_VERSION + "1_1", "1");
		File.Delete(saved);
		LevelScript.checkLevelOnlineTime = 6;
		Load("LevelScene");
		Assert.False(File.Exists(saved));
	}

	[Fact]
	public void TappingALevelPlaysIt()
	{
		Load("LevelScene");
		AudioSource click = Find<LevelScript>().GetComponent<AudioSource>();
		Run("tap 1");
		// After the "tap 1" command, the test expects selectedLevel 0, a switch to PlayScene and
		// the level script's click sound playing.
		Assert.Equal(0, GameScript.selectedLevel);
		Assert.Equal("PlayScene", Player.scene);
		Assert.True(click.isPlaying);
	}

	[Fact]
	public void NextSectionSkipsLockedWorlds()
	{
		LevelScript.setSectionID(1);
		Load("LevelScene");
		LevelScript level = Find<LevelScript>();
		// World 2 is neither unlocked nor bought, and no later world is, so nextSection stays on
		// world 1 and changeScene stays hidden.
		Run("LevelScript nextSection");
		Assert.Equal(1, LevelScript.sectionID);
		Assert.False(level.changeScene.activeSelf);

		PlayerPrefs.SetInt(Constant.BUY_SECTION_3, 1);
		// Once world 3 is bought, nextSection passes over locked world 2 to reach 3.
		Run("LevelScript nextSection", "LevelScript disableShowScene");
		Assert.Equal(3, LevelScript.sectionID);
		Assert.True(level.changeScene.activeSelf);
		Assert.False(level.showScene.activeSelf);
		// changeSection saves the chosen world under SECTION_ID and reloads LevelScene.
		Run("LevelScript changeSection");
		Assert.Equal(3, PlayerPrefs.GetInt(Constant.SECTION_ID, 0));
		Assert.Equal("LevelScene", Player.scene);
		Run("LevelScript backToSection");
		Assert.Equal("SectionScene", Player.scene);
		// backToSection left the level screen, so the scene is loaded again before goToHome is
		// tried.
		Load("LevelScene");
		Run("LevelScript goToHome");
		Assert.Equal("MenuScene", Player.scene);
	}
}
