/*
 * Multiplayer player that only forwards display name, player ID and avatar URL to the
 * PlayGamesUserProfile constructor.
 */
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames.BasicApi.Multiplayer 
{
    public class Player : PlayGamesUserProfile
    {
        internal Player(string displayName, string playerId, string avatarUrl) : base(displayName, playerId, avatarUrl)
        {
        }
    }
}
