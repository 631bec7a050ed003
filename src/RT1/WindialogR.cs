using UnityEngine;
using UnityEngine.UI;

namespace RT1 {
  /// <summary>The win popup: the chips won.</summary>
  public class WindialogR : MonoBehaviour {
    public Text winTxt;

    public void SetWinAmount(string win) {
      winTxt.text = win;
    }
  }
}
