/// <summary>
/// Status and alert texts the games show.
/// </summary>
public static class Constants
{
    /// <summary>
    /// Alert texts; ButtonDC and Button52C show NOT_ENOUGH_POINTS or MAX_LIMIT_REACHED depending on
    /// which exception a rejected bet reports.
    /// </summary>
    public const string MAX_LIMIT_REACHED = "MAX LIMIT REACHED";
    public const string NOT_ENOUGH_POINTS = "NOT ENOUGH POINTS";
    public const string NO_MORE_PLAY = "NO MORE PLAY";
    public const string PLACE_YOUR_CHIPS = "PLACE YOUR CHIPS";
    /// <summary>
    /// The plural form is a separate text from NO_MORE_PLAY; both exist side by side.
    /// </summary>
    public const string NO_MORE_PLAYS = "NO MORE PLAYS";
    public const string PLACE_YOUR_PLAYS = "PLACE YOUR PLAYS";
    public const string YOU_WIN = "YOU WIN";
    public const string TRY_AGAIN = "TRY AGAIN";
    public const string LAST_CHANCE = "LAST CHANCE";
    public const string BET_ACCEPTED = "BET ACCEPTED";
    public const string BET_NOT_ACCEPTED = "BET NOT ACCEPTED";
}
