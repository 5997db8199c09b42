/*
 * Checks the world picker: the colours of open and locked world buttons, which button is centred,
 * the hint and purchase dialog for locked worlds, and the sound toggle. Purchases are refused
 * unless UnityPurchasing.owned holds the id, and opening an open world saves it under SECTION_ID
 * and loads LevelScene.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class SectionTests : Game
{
	[Fact]
	public void LockedWorldsAreGreyAndTheLastWorldCentred()
	{
		// World 3 is bought and saved as current, while world 2 lacks the needed score and world 4
		// is not bought. So buttons 1 and 3 expect white and 2 and 4 grey, and sectionList entry
		// 2, world 3, is centred.
		PlayerPrefs.SetInt(Constant.BUY_SECTION_3, 1);
		PlayerPrefs.SetInt(Constant.SECTION_ID, 3);
		Load("SectionScene");
		SectionScript section = Find<SectionScript>();
		Assert.Equal(Color.white, section.sectionList[0].GetComponent<UIButton>().defaultColor);
		Assert.Equal(Color.gray, section.sectionList[1].GetComponent<UIButton>().defaultColor);
		Assert.Equal(Color.white, section.sectionList[2].GetComponent<UIButton>().defaultColor);
		Assert.Equal(Color.gray, section.sectionList[3].GetComponent<UIButton>().pressed);
		Assert.Same(section.sectionList[2], Find<UICenterOnChild>().centeredObject);

		// The second load checks that the centred button follows the saved world id.
		PlayerPrefs.SetInt(Constant.SECTION_ID, 1);
		Load("SectionScene");
		Assert.Same(Find<SectionScript>().sectionList[1], Find<UICenterOnChild>().centeredObject);
	}

	[Fact]
	public void LockedWorldsHintAndOpenOnesLoadTheirLevels()
	{
		Load("SectionScene");
		SectionScript section = Find<SectionScript>();
		// World 2 opens by progress only, so it just shows the hint. World 4 also shows the
		// purchase dialog with its price, and the scene does not change.
		Run("SectionScript openSection2");
		Assert.Equal("Complete level 1-15 to unlock", section.toast.GetComponent<UILabel>().text);
		Assert.False(section.dialogPurchase.activeSelf);
		Run("SectionScript openSection4");
		Assert.Equal("Complete level 1-30 to unlock", section.toast.GetComponent<UILabel>().text);
		Assert.Equal("Fire Island = 0,99$", section.dialogPurchase.transform.Find("price").GetComponent<UILabel>().text);
		Assert.True(section.dialogPurchase.activeSelf);
		Assert.Equal("SectionScene", Player.scene);

		Run("SectionScript openSection1");
		Assert.Equal("LevelScene", Player.scene);
		Assert.Equal(1, PlayerPrefs.GetInt(Constant.SECTION_ID, 0));
		PlayerPrefs.SetInt(Constant.BUY_SECTION_3, 1);
		Load("SectionScene");
		Run("SectionScript openSection3");
		Assert.Equal("LevelScene", Player.scene);
		Assert.Equal(3, PlayerPrefs.GetInt(Constant.SECTION_ID, 0));
	}

	[Fact]
	public void BuyingAWorldIsRefusedUnpaidAndUnlocksItOnceBought()
	{
		Load("SectionScene");
		SectionScript section = Find<SectionScript>();
		// With nothing owned, buying world 3 shows the restore hint and leaves its flag at 0.
		Run("SectionScript openSection3", "SectionScript buySection");
		Assert.Equal("Restore purchased item at Menu", section.toast.GetComponent<UILabel>().text);
		Assert.Equal(0, PlayerPrefs.GetInt(Constant.BUY_SECTION_3, 0));
		Run("SectionScript closeDialogPurchase");
		Assert.False(section.dialogPurchase.activeSelf);

		// Owning the world 4 id makes buySection save the flag and turn its button white without a
		// reload.
		UnityPurchasing.owned.Add(Constant.BUY_SECTION_4);
		Run("SectionScript openSection4", "SectionScript buySection");
		Assert.Equal(1, PlayerPrefs.GetInt(Constant.BUY_SECTION_4, 0));
		Assert.Equal(Color.white, section.sectionList[3].GetComponent<UIButton>().defaultColor);
		Assert.Equal("Purchase Successed!", section.toast.GetComponent<UILabel>().text);
		Assert.False(section.dialogPurchase.activeSelf);
	}

	[Fact]
	public void SoundButtonFlipsTheVolume()
	{
		Load("SectionScene");
		UISprite sprite = Find<SectionScript>().buttonSound.GetComponent<UISprite>();
		// Each call flips the volume, the saved soundOn value and the button sprite together.
		Run("SectionScript changeSoundState");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(0, PlayerPrefs.GetInt("soundOn", 1));
		Assert.Equal("button-sound-2", sprite.spriteName);
		Run("SectionScript changeSoundState");
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("buuton-sound-1", sprite.spriteName);
	}

	[Fact]
	public void CenterOnObjectPrintsAtEachRelease()
	{
		Load("SectionScene");
		// Each look prints one "pos (" line; splitting on it gives one more piece than there are
		// hits, so two looks make 3 pieces, and 3 - 1 = 2.
		Assert.Equal(2, Run("look", "look").Split("pos (").Length - 1);
	}
}
