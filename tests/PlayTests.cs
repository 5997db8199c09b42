/*
 * Checks PlayScene: where level maps are read from, and how the first Soil tile turns and switches
 * its images. "Soil ..." commands call the tile's methods and property setters by name. The base
 * class resets the GameScript counters and the game-over flag before each test, and the test sets
 * them again where it needs them.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class PlayTests : Game
{
	[Fact]
	public void MapsComeFromTheDeviceBeforeTheBundle()
	{
		// Only level 3 of world 2 has a file on the device, so jsonMapList entry 2 must come from
		// that file. The other 29 of the 30 maps come from the bundle, with entry 29 holding level
		// 30.
		LevelScript.setSectionID(2);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "lv2_3.txt"), "{\"world\":2,\n\"level\":3,\"saved\":true}");
		Load("PlayScene");
		Assert.Equal(30, MapHandler.jsonMapList.Length);
		Assert.Equal("2", MapHandler.jsonMapList[0]["world"].ToString());
		Assert.Equal("30", MapHandler.jsonMapList[29]["level"].ToString());
		Assert.Equal("true", MapHandler.jsonMapList[2]["saved"].ToString());
	}

	[Fact]
	public void TilesTurnUntilRefused()
	{
		Load("PlayScene");
		Soil soil = Find<Soil>();
		// A plain tile refuses the turn, and rotated stays 0.
		Run("Soil rotate");
		Assert.Equal(0, GameScript.rotated);
		Run("Soil set_IsEnd true", "Soil rotate");
		Assert.Equal(300f, soil.transform.eulerAngles.z);
		Run("Soil set_IsEnd false", "Soil set_SoilID 3");
		// With a turn count of 1, both calls are expected to be counted in rotated while
		// rotateCount ends at 0.
		GameScript.hasRotateCount = true;
		GameScript.rotateCount = 1;
		Run("Soil rotate", "Soil rotate");
		Assert.Equal(240f, soil.transform.eulerAngles.z);
		Assert.Equal(2, GameScript.rotated);
		Assert.Equal(0, GameScript.rotateCount);
		GameScript.hasRotateCount = false;
		// Once the game is over, a turn is refused and rotated keeps its value.
		GameScript.isGameOver = true;
		Run("Soil rotate");
		Assert.Equal(2, GameScript.rotated);
	}

	[Fact]
	public void WaterAndPollutionSwitchTheImages()
	{
		Load("PlayScene");
		Soil soil = Find<Soil>();
		// An end tile with a pollution id shows the dry sprout and the dirt1 image.
		Run("Soil set_IsEnd true", "Soil set_PolutionID 2");
		Assert.True(soil.sproutImg.activeSelf);
		Assert.True(soil.sproutImg.transform.Find("dry").gameObject.activeSelf);
		Assert.True(soil.dirty.transform.Find("dirt1").gameObject.activeSelf);

		Run("Soil set_HasPolution true", "Soil set_PurifierID 5", "Soil set_HasPurifier true", "Soil set_SoilID 14", "Soil set_HasWater true");
		Assert.True(soil.hasWaterImg.activeSelf);
		Assert.False(soil.noWaterImg.activeSelf);
		Assert.True(soil.hasWaterImg.transform.Find("extra").gameObject.activeSelf);
		Assert.False(soil.sproutImg.transform.Find("fresh").gameObject.activeSelf);
		Assert.True(soil.polution.GetComponent<TweenRotation>().enabled);
		Assert.True(soil.purifier.GetComponent<TweenRotation>().enabled);
		Assert.True(soil.fan.GetComponent<TweenRotation>().enabled);

		// Taking the water away while pollution is still set leaves the pollution spinning.
		Run("Soil set_HasWater false");
		Assert.True(soil.polution.GetComponent<TweenRotation>().enabled);
		// Only with the pollution id set to 0 does a water change hide the dirt and stop both
		// spinners; water then brings the fresh sprout.
		Run("Soil set_PolutionID 0", "Soil set_HasWater false");
		Assert.False(soil.dirty.transform.Find("dirt1").gameObject.activeSelf);
		Assert.False(soil.polution.GetComponent<TweenRotation>().enabled);
		Assert.False(soil.purifier.GetComponent<TweenRotation>().enabled);
		Run("Soil set_HasWater true");
		Assert.True(soil.sproutImg.transform.Find("fresh").gameObject.activeSelf);
	}
}
