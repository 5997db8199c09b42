/*
 * Drives a section-selection screen built from four section buttons. Start applies the stored
 * sound setting, grays every locked section's button, then centers the scroll view on a section
 * chosen from LevelScript's current section. Each openSection method stores its number in
 * clickedSection and either loads LevelScene or shows the unlock toast and purchase dialog.
 * openDialogPurchase, buySection and purchaseSection then act on that shared clickedSection, so
 * they depend on an openSection call coming first.
 */
using UnityEngine;

public class SectionScript : MonoBehaviour {
    public UIScrollView scrollView;
    public GameObject[] sectionList;
    public GameObject dialogPurchase;
    public GameObject toast;
    public GameObject buttonSound;

    /// <summary>
    /// Section number from 1 to 4 set by the last openSection call. Start resets it to 0, so the
    /// switches that read it do nothing until a section is clicked.
    /// </summary>
    public int clickedSection;
    /// <summary>
    /// Cached copy of the "soundOn" preference. Both sound methods re-read it from PlayerPrefs
    /// before use.
    /// </summary>
    private int soundOn;

    // Use this for initialization
    void Start () {
        checkSoundState();
        // A missing purchase flag reads as 0, so a section stays locked until its flag is stored.
        // A button's index in sectionList is its section number minus one, and section 1 is never
        // grayed.
        if (PlayerPrefs.GetInt(Constant.BUY_SECTION_2 ,0) == 0)
        {
            sectionList[1].GetComponent<UIButton>().defaultColor = Color.gray;
            sectionList[1].GetComponent<UIButton>().pressed = Color.gray;
        }
        if (PlayerPrefs.GetInt(Constant.BUY_SECTION_3, 0) == 0)
        {
            sectionList[2].GetComponent<UIButton>().defaultColor = Color.gray;
            sectionList[2].GetComponent<UIButton>().pressed = Color.gray;
        }
        if (PlayerPrefs.GetInt(Constant.BUY_SECTION_4, 0) == 0)
        {
            sectionList[3].GetComponent<UIButton>().defaultColor = Color.gray;
            sectionList[3].GetComponent<UIButton>().pressed = Color.gray;
        }

        clickedSection = 0;
        // Invoke finds the method by its string name, so renaming centerOnLastSection silently
        // stops the centering.
        Invoke("centerOnLastSection", 0.2f);

        if (PlayerPrefs.GetInt("remove_ads", 0) == 0)
        {
            AdsManager.Instance.RemoveBanner();
        }
    }
    //center on last section working world
    void centerOnLastSection()
    {
        // Maps the stored section to a button index and clamps it to 1..3. For example, section 5
        // gives 4, which becomes 3, and section 1 gives 0, which becomes 1.
        int view = LevelScript.getSectionID() - 1;
        if (view == 4)
        {
            view = 3;
        }
        if (view == 0)
        {
            view = 1;
        }
        scrollView.GetComponent<UICenterOnChild>().CenterOn(sectionList[view].transform);
    }

    public void goToHome()
    {
        Application.LoadLevel("MenuScene");
    }

    public void changeSound()
    {

    }

    public void openDialogPurchase()
    {
        // Section 2 only shows a toast, while sections 3 and 4 also open the dialog and set its
        // price label. Section 1 and 0 do nothing.
        switch(clickedSection)
        {
            case 2:
                toast.GetComponent<ToastMessage>().show("Complete level 1-15 to unlock");
                break;
            case 3:
                toast.GetComponent<ToastMessage>().show("Complete level 1-20 to unlock");
                dialogPurchase.GetComponent<UIScaleAnimation>().open();
                dialogPurchase.transform.Find("price").GetComponent<UILabel>().text = "Ice Island = 0,99$";
                break;
            case 4:
                toast.GetComponent<ToastMessage>().show("Complete level 1-30 to unlock");
                dialogPurchase.GetComponent<UIScaleAnimation>().open();
                dialogPurchase.transform.Find("price").GetComponent<UILabel>().text = "Fire Island = 0,99$";
                break;
        }
    }
    public void closeDialogPurchase()
    {
        dialogPurchase.GetComponent<UIScaleAnimation>().close();
    }

    public void buySection()
    {
        // Only sections 3 and 4 start a purchase; any other clickedSection does nothing.
        switch(clickedSection)
        {
            case 3:
                IAPManager.Instance.BuyWorld3();
                break;
            case 4:
                IAPManager.Instance.BuyWorld4();
                break;
        }
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {
        
    }

    public void purchaseFail()
    {
        toast.GetComponent<ToastMessage>().show("Restore purchased item at Menu");
    }

    public void purchaseSection()
    {
        // Restores white on the button at index clickedSection minus one. This method does not
        // write the purchase flag. The toast and dialog close run for any clickedSection.
        switch(clickedSection)
        {
            case 3:
                sectionList[2].GetComponent<UIButton>().defaultColor = Color.white;
                sectionList[2].GetComponent<UIButton>().pressed = Color.white;
                break;
            case 4:
                sectionList[3].GetComponent<UIButton>().defaultColor = Color.white;
                sectionList[3].GetComponent<UIButton>().pressed = Color.white;
                break;
        }
        toast.GetComponent<ToastMessage>().show("Purchase Successed!");
        dialogPurchase.GetComponent<UIScaleAnimation>().close();
    }

    //open section
    public void openSection1()
    {
        // Section 1 has no purchase gate and always opens.
        clickedSection = 1;
        LevelScript.setSectionID(1);
        Application.LoadLevel("LevelScene");
    }

    public void openSection2()
    {
        clickedSection = 2;
        // The flag is read at click time, so a flag stored earlier in the session opens the
        // section without a reload.
        if (PlayerPrefs.GetInt(Constant.BUY_SECTION_2, 0) == 0)
        {
            openDialogPurchase();
        }
        else
        {
            LevelScript.setSectionID(2);
            Application.LoadLevel("LevelScene");
        }
    }

    public void openSection3()
    {
        clickedSection = 3;
        if (PlayerPrefs.GetInt(Constant.BUY_SECTION_3, 0) == 0)
        {
            openDialogPurchase();
        }
        else
        {
            LevelScript.setSectionID(3);
            Application.LoadLevel("LevelScene");
        }
    }

    public void openSection4()
    {
        clickedSection = 4;
        if (PlayerPrefs.GetInt(Constant.BUY_SECTION_4, 0) == 0)
        {
            openDialogPurchase();
        }
        else
        {
            LevelScript.setSectionID(4);
            Application.LoadLevel("LevelScene");
        }
    }

    //play button sound
    public void playClickSound()
    {
        // Needs an AudioSource on this same GameObject.
        GetComponent<AudioSource>().Play();
    }

    //change buttonm sound state
    public void checkSoundState()
    {
        // A missing key gives 1, so sound starts on. Only a stored 0 mutes.
        soundOn = PlayerPrefs.GetInt("soundOn", 1);
        if (soundOn == 0)
        {
            AudioListener.volume = 0;
            buttonSound.GetComponent<UISprite>().spriteName = "button-sound-2";
            buttonSound.GetComponent<UIButton>().normalSprite = "button-sound-2";
        }
        else
        {
            AudioListener.volume = 1;
            buttonSound.GetComponent<UISprite>().spriteName = "buuton-sound-1";
            buttonSound.GetComponent<UIButton>().normalSprite = "buuton-sound-1";
        }
    }

    public void changeSoundState()
    {
        // Toggles the setting. Only a stored 1 counts as on, and any other value is switched to on
        // and saved as 1.
        soundOn = PlayerPrefs.GetInt("soundOn", 1);
        if (soundOn == 1)
        {
            AudioListener.volume = 0;
            PlayerPrefs.SetInt("soundOn", 0);
            buttonSound.GetComponent<UISprite>().spriteName = "button-sound-2";
            buttonSound.GetComponent<UIButton>().normalSprite = "button-sound-2";
        }
        else
        {
            AudioListener.volume = 1;
            PlayerPrefs.SetInt("soundOn", 1);
            buttonSound.GetComponent<UISprite>().spriteName = "buuton-sound-1";
            buttonSound.GetComponent<UIButton>().normalSprite = "buuton-sound-1";
        }
    }
}
