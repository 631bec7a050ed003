using System.Collections.Generic;

namespace RT1 {
  /// <summary>
  /// A group spot (split, street, corner, line, dozen, column, half, colour, parity) covering the
  /// number spots named in ConnectButtons. Its stake is kept in groupBetDict under its own name.
  /// </summary>
  public class ButtonConnecter : BetButton {
    public enum GroupBetType { C1, C2, C3, R1, R2, R3, FH, SH, RED, BLACK, ODD, EVEN }

    public string[] ConnectButtons;
    public GroupBetType _groupBetTypes;

    protected override Dictionary<string, int> stakes => gameS.groupBetDict;

    public override void numberSelection() {
      gameS.SendGroupBetRequest(name, name, OnError);
    }
  }
}
