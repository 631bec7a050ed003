namespace JJ3
{
    /// <summary>
    /// The won card's highlight: the shared copy of TC1's Highlight.
    /// </summary>
    public class HighLightJJ : HighlightSTW
    {
    }
}
