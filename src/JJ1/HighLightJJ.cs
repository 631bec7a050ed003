namespace JJ1
{
    /// <summary>
    /// Jolly Joker's highlight: the global HighlightSTW (TC1's Highlight with no game tie).
    /// </summary>
    public class HighLightJJ : HighlightSTW { }
}
