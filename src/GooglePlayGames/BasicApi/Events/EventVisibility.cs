namespace GooglePlayGames.BasicApi.Events
{
    // values for com.google.android.gms.games.event.Events  (VISIBILITY_)
    public enum EventVisibility
    {
        /// <summary>
        /// Starts at 1, in line with the VISIBILITY_ constants named beside each member.
        /// </summary>
        Hidden = 1,  // VISIBILITY_HIDDEN
        Revealed = 2 // VISIBILITY_REVEALED
    }
}
