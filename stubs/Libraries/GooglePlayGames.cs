// Stand-in for the Google Play Games plug-in pieces that src/GooglePlayGames builds on: a player's
// profile and the status codes (success above zero, failures at or below).
namespace GooglePlayGames.BasicApi
{
    public enum ResponseStatus
    {
        Success = 1,
        SuccessWithStale = 2,
        LicenseCheckFailed = -1,
        InternalError = -2,
        NotAuthorized = -3,
        VersionUpdateRequired = -4,
        Timeout = -5,
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class PlayGamesUserProfile
    {
        public string userName { get; private set; }
        public string id { get; private set; }
        public string AvatarURL { get; private set; }

        protected PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
        {
            userName = displayName;
            id = playerId;
            AvatarURL = avatarUrl;
        }
    }
}
