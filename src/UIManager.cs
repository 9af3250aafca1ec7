/*
 * Runs the game's screens and Google Play Games services. Awake registers the instance, activates
 * Play Games, signs in and pauses time behind the start page, which Play then lifts. When
 * HABalloon clears isPlayer, Update shows the retry page. From there StartHere revives once per
 * scene load, and Restart reloads the scene with a video ad on every second restart.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Identifiers passed to Social and PlayGamesPlatform for the leaderboard and the two achievements.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_high_score = "LEADERBOARD_HIGH_SCORE_ID";
    public const string achievement_golden_balloon = "ACHIEVEMENT_GOLDEN_BALLOON_ID";
    public const string achievement_pilot = "ACHIEVEMENT_PILOT_ID";
}

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts reach the current scene's manager through it.
    /// </summary>
    public static UIManager instance { get; set; }
    public Text score;
    public GameObject startPage;
    public GameObject tryPage;
    public GameObject startHereButton;
    public GameObject startText;
    public GameObject balloon;
    [HideInInspector]
    public bool isPlayer;
    [HideInInspector]
    public int points;
    private static bool canStartHere;
    /// <summary>
    /// Static so the count survives scene reloads, while Awake runs again on each new manager.
    /// </summary>
    static int times = 0;

    void Awake()
    {
        instance = this;
        PlayGamesClientConfiguration config = new
            PlayGamesClientConfiguration.Builder()
            .Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        Login();
        points = 0;
        isPlayer = true;
        canStartHere = true;
        SetUp();
    }

    // Update is called once per frame
    void Update()
    {
        score.text = points.ToString();

        // Checked every frame while the player is out; the page stays until StartHere or a reload.
        if (!isPlayer)
        {
            tryPage.SetActive(true);
            if (canStartHere)
            {
                startHereButton.SetActive(true);
            }
            else
            {
                startHereButton.SetActive(false);
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape) && startPage.activeSelf)
        {
            Quit();
        }
    }

    void SetUp()
    {
        tryPage.SetActive(false);
        startPage.SetActive(true);
        startText.SetActive(true);
        Time.timeScale = 0;
        times++;
    }

    public void Play()
    {
        Time.timeScale = 1;
        startPage.SetActive(false);
        startText.SetActive(false);
        FindObjectOfType<AudioManager>().Play("Button");
    }

    public void Restart()
    {
        FindObjectOfType<AudioManager>().Play("Button");
        // SetUp counts loads. First load gives times 1, so the first restart shows no ad, and
        // reloading makes it 2. The second restart shows the ad and resets to 0, and the reload
        // makes it 1 again.
        if (times == 2)
        {
            times = 0;
            if (Advertisement.IsReady("video"))
            {
                Advertisement.Show("video");
            }
        }
        SceneManager.LoadScene(0);
    }

    public void StartHere()
    {
        FindObjectOfType<AudioManager>().Play("Button");
        tryPage.SetActive(false);
        isPlayer = true;
        // Allows one revival per scene load, since Awake sets the flag back to true.
        canStartHere = false;

        if (Advertisement.IsReady("rewardedVideo"))
        {
            Advertisement.Show("rewardedVideo");
        }
        // The new balloon starts at (0, 1.2) and gets HABalloon's three-second collider delay.
        Instantiate(balloon, new Vector3(0f, 1.2f, 0f), Quaternion.identity);
    }

    public void Quit()
    {
        FindObjectOfType<AudioManager>().Play("Button");
        Application.Quit();
    }

    public void Login()
    {        
        // authenticate user:
        Social.localUser.Authenticate(success => { });
    }

    public static void AddScoreToLeaderBoard(string ID, long score)
    {
        // The result callback does nothing, so the outcome is ignored.
        Social.ReportScore(score, ID, success => { });
    }

    public void ShowLeaderBoardUI()
    {
        FindObjectOfType<AudioManager>().Play("Button");
        Social.ShowLeaderboardUI();
    }

    public static void IncrementAchievement(string ID, int steps)
    {
        PlayGamesPlatform.Instance.IncrementAchievement(ID, steps, success=> { });
    }

    public void ShowAchievementUI()
    {
        FindObjectOfType<AudioManager>().Play("Button");
        Social.ShowAchievementsUI();
    }


}
