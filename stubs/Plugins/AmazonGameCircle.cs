// Stand-in for the Amazon GameCircle plugin (sign-in service, not rebuilt): the service is never ready.
public static class AGSClient
{
    public static bool IsServiceReady() { return false; }
}

public static class AGSAchievementsClient
{
    public static void UpdateAchievementProgress(string achievementId, float progress, int userData)
    {
        UnityEngine.Debug.Log("GameCircle: achievement " + achievementId + " " + progress);
    }
}
