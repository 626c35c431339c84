// Stand-in for the Google Play Games plugin (sign-in service, not rebuilt): activating it only logs;
// Social (stubs/UnityEngine/Social.cs) answers for it.
namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Activate() { UnityEngine.Debug.Log("PlayGamesPlatform activated"); return new PlayGamesPlatform(); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum CommonStatusCodes { Success }
}
