namespace JJ3
{
    /// <summary>
    /// The won card's highlight: the shared copy of TC1's Highlight, whose Reset also hides the
    /// win background.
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
