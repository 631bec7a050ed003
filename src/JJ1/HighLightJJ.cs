namespace JJ1
{
    /// <summary>
    /// Jolly Joker's highlight: the global HighlightSTW (TC1's Highlight with no game tie), whose
    /// Reset also hides the win background.
    /// </summary>
    public class HighLightJJ : HighlightSTW
    {
        public new void Reset()
        {
            base.Reset();
            HighLightBG.SetActive(false);
        }
    }
}
