namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Implementation of <see cref="PlayGamesUserProfile"/>.
    /// </summary>
    public class Player : PlayGamesUserProfile
    {
        /// <summary>
        /// Create a new instance of <see cref="GooglePlayGames.BasicApi.Multiplayer.Player"/>.
        /// </summary>
        /// <param name="displayName">Display name.</param>
        /// <param name="playerId">Player identifier.</param>
        /// <param name="avatarUrl">Avatar URL.</param>
        internal Player(string displayName, string playerId, string avatarUrl) : 
            base(displayName, playerId, avatarUrl)
        {
        }
    }
}
