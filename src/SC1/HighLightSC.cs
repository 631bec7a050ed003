namespace SC1 {
  /// <summary>
  /// The 16-card highlight: the shared HighlightSTW (TC1's Highlight) as is.
  /// </summary>
  public class HighLightSC : HighlightSTW { }
}
