/// <summary>
/// The Spin-to-Win games' highlight: TC1's Highlight, whose three rings each have a Text as first child.
/// </summary>
public class HighlightSTW : TC1.Highlight { }
