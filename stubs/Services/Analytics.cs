// Stand-in for the analytics, attribution and leaderboard services: each logs what it is given.
using System;

public class M_AppsFlyer
{
    public static readonly M_AppsFlyer Instance = new M_AppsFlyer();

    public void TrackRichEvent(string eventName, string price, string content)
    {
        Console.WriteLine("log: attribution " + eventName + " " + price + " " + content);
    }
}

public class GoogleAnalyticsV3
{
    public static readonly GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        // Only writes the event to the console, unlike the Google Analytics plugin, which sends it
        // to the service.
        Console.WriteLine("log: analytics " + eventCategory + " " + eventAction + " " + eventLabel + " " + value);
    }
}

public class SocialPlatformManager
{
    public static readonly SocialPlatformManager Instance = new SocialPlatformManager();

    public void ReportLeaderBoardScore(string leaderboard, long score)
    {
        Console.WriteLine("log: leaderboard " + leaderboard + " " + score);
    }

    public void ShowLeaderBoard(string leaderboard)
    {
        Console.WriteLine("log: leaderboard shown " + leaderboard);
    }
}
