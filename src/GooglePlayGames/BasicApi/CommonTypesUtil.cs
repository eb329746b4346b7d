namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Helpers around the types.
    /// </summary>
    public class CommonTypesUtil
    {
        /// <summary>
        /// Whether the status is success. Success codes are positive.
        /// </summary>
        /// <returns><c>true</c>, if status is success , <c>false</c> otherwise.</returns>
        public static bool StatusIsSuccess(ResponseStatus status)
        {
            // Compares the underlying enum value: zero and negative codes both count as failure.
            return status > 0;
        }
    }
}
