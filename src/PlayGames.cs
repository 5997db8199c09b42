/*
 * Singleton around Google Play Games, built on first access and kept across scene loads. Start
 * makes Play Games the provider behind Unity's Social API and then signs in. Achievement and
 * leaderboard calls are forwarded either through Social or through the platform instance. Each
 * result callback ignores its success flag.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;


using UnityEngine.UI;
public class PlayGames : MonoBehaviour
{

    private static PlayGames _instance;
    public static PlayGames Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("PlayGames").AddComponent<PlayGames>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }
    void Start()
    {

        // Activating first makes the following Login authenticate Social.localUser against Play
        // Games.
        PlayGamesPlatform.Activate();

        Login();
    }

  
    public void Login()
    {
        Social.localUser.Authenticate((bool success) =>
        {
        });
    }

    public void UnlockAchievement(string id)
    {
        
        // A progress of 100.0 reports the achievement as fully unlocked.
        Social.ReportProgress(id, 100.0,
            (bool success) =>
            {
            });
    }

    public void IncrementAchievement(string id, int steps)
    {
    
        PlayGamesPlatform.Instance.IncrementAchievement(id, steps,
            (bool success) =>
            {
            });
    }

    public void UpdateLeaderboard(string id, int score)
    {
      

        Social.ReportScore(score, id, 
            (bool success) =>
        {
           
        });
    }

    public void ShowLeaderboardUI()
    {
        Social.ShowLeaderboardUI();
    }

    public void ShowSpecificLeaderboard(string id)
    {
        PlayGamesPlatform.Instance.ShowLeaderboardUI(id);
    }
}
