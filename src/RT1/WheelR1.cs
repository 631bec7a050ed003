using System.Collections;
using UnityEngine;

namespace RT1 {
  /// <summary>
  /// The roulette wheel's ball: it runs round ballTrack to the result, and a win opens the win
  /// dialog when the number is revealed.
  /// </summary>
  public class WheelR1 : MonoBehaviour {
    public GameObject ball;
    public SpinWheelnew ballTrack;

    private GameR gameS => GetComponentInParent<GameR>();

    /// <summary>Halts a ball run still turning.</summary>
    public void StopWheelSpin() {
      ballTrack.StopAllCoroutines();
    }

    /// <summary>Takes the last ball off the wheel before the next spin.</summary>
    public void ResetWheel() {
      ball.SetActive(false);
    }

    /// <summary>
    /// luckyNo "00" is item 37. The win dialog opens 9 s on, as GameR.Res reveals the number.
    /// </summary>
    public void SpinWheelSeq1(string luckyNo, int totalWon) {
      int n = luckyNo == "00" ? 37 : int.Parse(luckyNo);
      ball.SetActive(true);
      ballTrack.temp = n;
      ballTrack.startRotation(n.ToString(), 1);
      if (totalWon > 0) StartCoroutine(ShowWin(totalWon));
    }

    IEnumerator ShowWin(int totalWon) {
      yield return new WaitForSeconds(9);
      gameS.ShowWindialog(totalWon.ToString());
    }
  }
}
