namespace FC1
{
    /// <summary>
    /// The 52-card game's highlight: the shared one, as TC1's Highlight with no tie to a game.
    /// </summary>
    public class HighLightFC : HighlightSTW
    {
    }
}
