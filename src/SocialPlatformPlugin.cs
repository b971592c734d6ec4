/*
 * Declares what a social-platform backend must provide: connecting, reporting achievement progress
 * and leaderboard scores, showing those UIs, and syncing. It also supplies an implementation in
 * which every method does nothing.
 */
using UnityEngine;

public abstract class ISocialPlatformPlugin
{
    public abstract void Connect();
    public abstract void ReportAchievement(string achievementID, double progress);
    public abstract void ReportLeaderboard(string leaderboardID, long score);
    public abstract void ShowAchievementsUI();
    public abstract void ShowLeaderboardUI();
    public abstract void SyncServer();
}

/// <summary>
/// Calls on this class have no effect, so they can be made in any order, including before Connect.
/// </summary>
public class DummySocialPlatform : ISocialPlatformPlugin
{
    public DummySocialPlatform ()
    {
    }

    public override void Connect ()
    {
    }

    public override void ReportAchievement (string achievementID, double progress)
    {
    }

    public override void ReportLeaderboard (string leaderboardID, long score)
    {
    }

    public override void ShowAchievementsUI ()
    {
    }

    public override void ShowLeaderboardUI ()
    {
    }

	public override void SyncServer ()
	{
	}
}
