/*
 * Drives the game through Program's Launch and Command as a player would, then checks the returned
 * status lines and everything printed to a captured console. Each test's constructor redirects the
 * console, zeroes UIManager's private static load count through reflection and launches scene 0,
 * so every test starts from the same start page. Helpers find the live spawner and balloon, drop
 * an obstacle onto the balloon once the grace period is over, and drain the captured output. The
 * engine's time, input and scene are static, so the tests run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Program;
using Object = UnityEngine.Object;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Collects everything the game prints; Said hands it over and empties it, so each check sees
    /// only what came after the last call.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Redirected before Launch, so the sign-in line printed while loading is captured.
        Console.SetOut(output);
        // As at a new start of the app, the count of scene loads starts anew.
        typeof(UIManager).GetField("times", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        // Every test begins one frame into a newly built scene 0, on the start page.
        Launch();
    }

    static GameManagerScript Spawner => Object.FindObjectOfType<GameManagerScript>();
    /// <summary>
    /// Null once the balloon has left the scene, because FindObjectOfType then finds no HABalloon
    /// and ?. stops there.
    /// </summary>
    static GameObject Balloon => Object.FindObjectOfType<HABalloon>()?.gameObject;
    static float Climb => Balloon.GetComponent<Rigidbody2D>().velocity.y;

    // Past the grace period, an obstacle where the balloon is, and the frame that hits it.
    static GameObject CrashInto(GameObject prefab)
    {
        // 3.1 s is 155 frames; the obstacle then sits exactly on the balloon, and the single frame
        // of 'wait 0' finds the overlap and delivers the contact.
        Command("wait 3.1");
        GameObject obstacle = Object.Instantiate(prefab, Balloon.transform.position, Quaternion.identity);
        Command("wait 0");
        return obstacle;
    }

    // A crash's reports, in the balloon's order.
    static string Reports(int points) =>
        $"Play Games: score {points} to LEADERBOARD_HIGH_SCORE_ID\nPlay Games: achievement ACHIEVEMENT_PILOT_ID +10\n";

    string Said()
    {
        string said = output.ToString();
        output.GetStringBuilder().Clear();
        return said;
    }

    [Fact]
    public void LoadingPausesOnTheStartPageAndSignsIn()
    {
        Assert.Contains("Play Games: signed in", Said());
        string status = Command("wait 2");
        Assert.Contains("| score 0 | shows: start page | ", status);
        // After 2 s on the start page the balloon is still at (0, 1.2), and it is the only listed
        // object, since its entry directly follows the bar and ends the line.
        Assert.EndsWith("| Balloon (0.00, 1.20)", status);
    }

    [Fact]
    public void PlayHidesTheStartPageAndRunsTime()
    {
        // Two spaces before the bar: no page is shown.
        Assert.Contains("shows:  |", Command("play"));
        Assert.Equal(1f, Time.timeScale);
        Assert.Contains("sound: Button", Said());
    }

    [Fact]
    public void UpOrTapPushesTheBalloonOnlyInFlightAndGravityPullsIt()
    {
        Command("up");
        Command("tap");
        // Before play neither a key nor a tap changes the climb rate.
        Assert.Equal(0f, Climb);
        Command("play");
        Command("wait 1");
        Assert.InRange(Climb, -1.05f, -0.95f);
        foreach (string push in new[] { "up", "tap" })
        {
            float before = Climb;
            Command(push);
            // Each push raises the climb rate by 0.9 to 1 within its own frame.
            Assert.InRange(Climb - before, 0.9f, 1f);
        }
        CrashInto(Spawner.mountain[0]);
        float falling = Climb;
        Command("up");
        // After a crash a push no longer lifts the balloon, which keeps falling faster.
        Assert.True(Climb < falling);
    }

    [Fact]
    public void MountainsWithCoinsAndPlanesComeInMoveLeftAndGoAtTheLimit()
    {
        Command("play");
        // A coin at (0, -9) is far below the balloon and far right of the Limit, so nothing
        // touches it while its width is sampled.
        Transform coin = Object.Instantiate(Spawner.coin, new Vector3(0f, -9f), Quaternion.identity).transform;
        Command("wait 0.5");
        foreach (float width in new[] { 0.04f, 0.06f, 0.04f })
        {
            // Widths are sampled 0.5, 1.5 and 2.5 s after the coin appears.
            Assert.Equal(width, coin.localScale.x);
            Command("wait 1");
        }

        // Mountain heights pair with coin heights by index. For example a mountain 5.5 tall
        // centred at -2.45 reaches up to 0.30, and its 0.2-tall coin at 0.41 starts at 0.31, so
        // the two boxes do not overlap.
        float[] heights = { -2.45f, -3.05f, -3.56f }, coins = { 0.41f, -0.81f, -1.81f };
        var seen = new Dictionary<GameObject, float>();
        for (int second = 0; second < 120; second++)
        {
            Command("wait 1");
            foreach (GameObject g in Engine.scene.Where(g => g.GetComponent<Mountain>() != null || g.name == "Plane"))
            {
                // Fails for one that stops at the Limit.
                Vector3 at = g.transform.position;
                // Over one second a mountain or coin moves 0.5 left and a plane 1.5, within 0.01;
                // a newly seen mountain must have its coin at the same x.
                if (seen.TryGetValue(g, out float lastX))
                    Assert.Equal(lastX - (g.name == "Plane" ? 1.5f : 0.5f), at.x, 0.01f);
                else if (g.name == "Mountain")
                    Assert.Contains(Engine.scene, c => c.name == "Coin" && c.transform.position.x == at.x && c.transform.position.y == coins[Array.IndexOf(heights, at.y)]);
                else if (g.name == "Plane")
                    Assert.Contains(at.y, new[] { 2f, 3f, 4f });
                seen[g] = at.x;
            }
        }
        // A mountain each 2 s, and a plane each 5 s with its sound.
        int planes = seen.Keys.Count(g => g.name == "Plane");
        // About 123.5 s pass after play (0.02 + 0.5 + 3 + 120), so a mountain at once and then
        // every 2 s up to 122 s makes 62.
        Assert.Equal(62, seen.Keys.Count(g => g.name == "Mountain"));
        Assert.InRange(planes, 24, 25);
        // Splitting on the marker gives one piece more than the number of times it occurs, so each
        // plane's sound was played exactly once.
        Assert.Equal(planes, Said().Split("sound: Plane").Length - 1);
    }

    [Fact]
    public void TouchingACoinScoresAndRemovesIt()
    {
        Command("play");
        GameObject coin = CrashInto(Spawner.coin);
        // The point shows in the next frame's status, by when the coin has already left the scene.
        Assert.Contains("score 1 |", Command("wait 0"));
        Assert.DoesNotContain(coin, Engine.scene);
        Assert.Contains("sound: Coin", Said());
    }

    [Fact]
    public void TheBalloonCannotBeHitForThreeSeconds()
    {
        Command("play");
        // Waiting 2.9 s plus one frame each for play and 'wait 0' puts the overlap about 2.94 s
        // after play, still within the grace, so no page shows; 0.2 s later the try page does.
        Command("wait 2.9");
        Object.Instantiate(Spawner.mountain[0], Balloon.transform.position, Quaternion.identity);
        Assert.Contains("shows:  |", Command("wait 0"));
        Assert.Contains("shows: try page", Command("wait 0.2"));
    }

    [Fact]
    public void AMountainEndsTheRunAndReportsIt()
    {
        Command("play");
        // Points are set directly, so the reports carry a known score.
        UIManager.instance.points = 10;
        CrashInto(Spawner.mountain[1]);
        // The score report, the achievement and the Grounded sound come out in that order, one
        // right after another.
        Assert.Contains(Reports(10) + "sound: Grounded", Said());
        Assert.Contains("shows: try page, continue button |", Command("wait 0"));

        // Later contacts while it drops report nothing more.
        foreach (GameObject obstacle in new[] { Spawner.mountain[2], Spawner.plane })
            Object.Instantiate(obstacle, Balloon.transform.position, Quaternion.identity);
        Command("wait 0");
        Assert.DoesNotContain("Play Games", Said());
        // The fallen balloon is removed between 1.8 and 2.0 s after these frames.
        Command("wait 1.8");
        Assert.NotNull(Balloon);
        Command("wait 0.2");
        Assert.Null(Balloon);
    }

    [Fact]
    public void APlaneBlowsUpWithTheBalloon()
    {
        Command("play");
        UIManager.instance.points = 11;
        GameObject plane = CrashInto(Spawner.plane);
        // A plane hit removes both the balloon and the plane within the crash frame and leaves a
        // single Explosion at the plane's height.
        Assert.Null(Balloon);
        Assert.DoesNotContain(plane, Engine.scene);
        GameObject explosion = Assert.Single(Engine.scene, g => g.name == "Explosion");
        Assert.Equal(plane.transform.position.y, explosion.transform.position.y, 0.1f);
        Assert.Contains(Reports(11) + "Play Games: achievement ACHIEVEMENT_GOLDEN_BALLOON_ID +5\nsound: Blast", Said());
        // The explosion is still there after 0.9 s and gone by 1.1 s.
        Assert.Contains("shows: try page, continue button |", Command("wait 0.9"));
        Assert.Contains(explosion, Engine.scene);
        Command("wait 0.2");
        Assert.DoesNotContain(explosion, Engine.scene);
    }

    [Fact]
    public void ContinueShowsAnAdAndBringsANewBalloonOncePerLoad()
    {
        Command("play");
        CrashInto(Spawner.mountain[0]);
        Said();
        // The first continue of a load shows the rewarded ad and brings a balloon back at height
        // 1.2 with no page shown.
        Assert.Contains("shows:  |", Command("continue"));
        Assert.Contains("ad: rewardedVideo", Said());
        Assert.Contains(Engine.scene, g => g.name == "Balloon" && Math.Abs(g.transform.position.y - 1.2f) < 0.01f);
        CrashInto(Spawner.mountain[0]);
        // After a second crash in the same load there is no continue button, so the command is
        // refused; after restart and play it is offered again.
        Assert.Contains("shows: try page |", Command("continue"));
        Assert.Contains("that button is not on screen", Said());
        Command("restart");
        Command("play");
        CrashInto(Spawner.mountain[0]);
        Assert.Contains("continue button", Command("wait 0"));
    }

    [Fact]
    public void RestartLoadsTheStartPageAndShowsTheVideoAdEverySecondTime()
    {
        Command("play");
        UIManager.instance.points = 3;
        CrashInto(Spawner.plane);
        Said();
        Assert.Contains("score 0 | shows: start page | ", Command("restart"));
        Assert.EndsWith("| Balloon (0.00, 1.20)", Command("wait 2"));

        bool[] ads = new bool[4];
        // The loop's third part restarts and runs a frame after each check, so ads[0] reads the
        // restart above and each later entry the restart just before it: this test's first to
        // fourth restarts give no ad, ad, no ad, ad.
        for (int i = 0; i < 4; i++, UIManager.instance.Restart(), Command("wait 0"))
            ads[i] = Said().Contains("ad: video");
        Assert.Equal(new[] { false, true, false, true }, ads);
    }

    [Fact]
    public void MuteSilencesSoundsAcrossARestartUntilPressedAgain()
    {
        // Muting before play shows the mute sprite, and a restart keeps both that sprite and the
        // silence.
        Assert.Contains("sound button: mute |", Command("mute"));
        Command("play");
        CrashInto(Spawner.mountain[0]);
        Assert.Contains("sound button: mute |", Command("restart"));
        Assert.DoesNotContain("sound:", Said());
        Assert.Contains("sound button: unmute |", Command("mute"));
        Command("play");
        Assert.Contains("sound: Button", Said());
    }

    [Fact]
    public void QuitOrEscapeQuitsOnlyFromTheStartPage()
    {
        foreach (string quit in new[] { "quit", "escape" })
        {
            // The flag is static, so it is cleared before each try.
            Application.quitRequested = false;
            Command(quit);
            Assert.True(Application.quitRequested);
        }
        Application.quitRequested = false;
        Command("play");
        // Once flying, neither escape nor the quit command, which is refused off the start page,
        // quits.
        Command("escape");
        Command("quit");
        Assert.False(Application.quitRequested);
    }

    [Fact]
    public void LeaderboardAndAchievementsShowTheirScreens()
    {
        Command("leaderboard");
        Command("achievements");
        string said = Said();
        Assert.Contains("Play Games: leaderboard shown", said);
        Assert.Contains("Play Games: achievements shown", said);
    }
}
