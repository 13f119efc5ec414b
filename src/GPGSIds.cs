/// <summary>
/// Holds three leaderboard identifier strings as compile-time constants for use elsewhere in the
/// program.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_boss_fight = "YOUR_LEADERBOARD_ID_BOSS_FIGHT";
    public const string leaderboard_top_level = "YOUR_LEADERBOARD_ID_TOP_LEVEL";
    public const string leaderboard_top_score = "YOUR_LEADERBOARD_ID_TOP_SCORE";
}
