/*
 * Wraps Heyzap ads behind a singleton that is built on first access and kept across scene loads.
 * On Start it starts the SDK, then prefetches one video and one interstitial. Every banner, fetch
 * and show method first reads the PlayerPrefs integer stored under "remove_ads" and acts only when
 * it is 0. A missing key also reads as 0. After showing an ad, the show methods fetch the next one
 * so that a later call can find it ready.
 */
using Heyzap;
using UnityEngine;

public class AdsManager : MonoBehaviour {


    private static AdsManager _instance;
    public static AdsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // The first access makes a new GameObject carrying this component; it does not
                // look for an instance already placed in a scene.
                _instance = new GameObject("AdsManager").AddComponent<AdsManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }
    /// <summary>
    /// PlayerPrefs key: any nonzero value stored here turns every method below into a no-op.
    /// </summary>
    string idad = "remove_ads";
    // Use this for initialization
    void Start () {
    
        SetupHeyZap();
        FetchVideo();
        FetchInterstitial();
    }

    public void SetupHeyZap()
    {
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", 0);
       
    }

    public void RequestBanner()
    {
        if (PlayerPrefs.GetInt(idad, 0) == 0)
        {
            HZBannerShowOptions showOptions = new HZBannerShowOptions();
            showOptions.Position = HZBannerShowOptions.POSITION_TOP;
            HZBannerAd.ShowWithOptions(showOptions);
        }

    }
    public void RemoveBanner()
    {
        if (PlayerPrefs.GetInt(idad, 0) == 0)
        {
            HZBannerAd.Hide();
        }

    }


    public void FetchVideo()
    {
        if (PlayerPrefs.GetInt(idad, 0) == 0)
        {
            HZVideoAd.Fetch();
        }

    }

    public void ShowVideo()
    {
        if (PlayerPrefs.GetInt(idad, 0) == 0)
        {
            if (HZVideoAd.IsAvailable())
            {
                HZVideoAd.Show();
              
                // Fetching right after Show queues the next video, so IsAvailable can be true on
                // the next call.
                HZVideoAd.Fetch();
            }
        }
    }

    public void FetchInterstitial()
    {
        if (PlayerPrefs.GetInt(idad, 0) == 0)
        {
            HZInterstitialAd.Fetch();
        }
    }

    public void ShowInterstitial()
    {
        if (PlayerPrefs.GetInt(idad, 0) == 0)
        {
            if (HZInterstitialAd.IsAvailable())
            {
                HZInterstitialAd.Show();
               
                HZInterstitialAd.Fetch();
            }
            else
            {
                // When no interstitial is loaded a video is tried instead; if neither is available
                // nothing shows.
                ShowVideo();
            }
        }
    }
}
