namespace SC1 {
  /// <summary>
  /// The 16-card highlight: the shared HighlightSTW (TC1's Highlight), whose Reset also hides
  /// the win background.
  /// </summary>
  public class HighLightSC : HighlightSTW {
    public new void Reset() {
      base.Reset();
      HighLightBG.SetActive(false);
    }
  }
}
