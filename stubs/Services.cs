// Stand-ins for the Google Play Games plug-in and for Unity Ads, not the services: each call writes a
// line and succeeds.
using System;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; private set; }

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) => Instance = new PlayGamesPlatform();

        // The Social stand-in answers for Play Games.
        public static void Activate()
        {
        }

        public void IncrementAchievement(string id, int steps, Action<bool> callback)
        {
            Console.WriteLine($"Play Games: achievement {id} +{steps}");
            callback(true);
        }
    }
}

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady(string placementId) => true;

        public static void Show(string placementId) => Console.WriteLine("ad: " + placementId);
    }
}
