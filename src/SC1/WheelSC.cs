/*
 * Drives the 16-card wheel's visuals for GameJoker16C: the centre wheel's animator clips, a coin
 * burst, and a power-spin badge shown with the result images. ScalePowerModeOnSpin stores the
 * spin's power mode. ShowPowerModeOnReset later reads it to decide whether the badge and result
 * images keep pulsing between rounds. CancelTweens puts the badge and the result images back to
 * rest, stopping the looping tweens that the reset step starts. Power-mode visuals appear only
 * when Aptitude.GameController's player bonus flag is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SC1 {
  public class WheelSC : MonoBehaviour {
    public Sprite[] powerValSprite;
    public GameObject centerWheel;

    bool firstRun;
    public Animator animator;
    private GameJoker16C gameS => GetComponentInParent<GameJoker16C>();
    public ParticleSystem centreWheelHit { get; set; }
    public ParticleSystem coinPS { get; set; }
    public GameObject coinPSPrefab;

    public Image powerSpinImg;
    public bool idleAnim;
    private bool prevSpinMode;
    private int prevSpinValue;

    void Awake() {
      animator = centerWheel.GetComponent<Animator>();
      firstRun = true;

      // The coin particle system is a separate instance, parented to the centre wheel at its
      // origin and scaled to 0.66. It stays hidden until ThrowCoins.
      coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();
      coinPS.gameObject.SetActive(false);
      coinPS.transform.SetParent(centerWheel.transform);
      coinPS.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
      coinPS.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);

      powerSpinImg.gameObject.SetActive(false);
    }

    public void StartCenterWheelRotation(string clip) {
      // A cross-fade of zero length switches to the clip at once.
      animator.CrossFade(clip, 0);
    }

    public void StopCenterWheelRotation(string clip) {
      animator.Play(clip);
    }

    public void CancelTweens() {
      // Clears the result, then stops any pulsing tweens on the two result images before they are
      // made opaque again below.
      gameS.UpdateResult(string.Empty);
      LeanTween.cancel(gameS.Result.GetChild(0).gameObject);
      LeanTween.cancel(gameS.Result.GetChild(1).gameObject);

      powerSpinImg.gameObject.SetActive(false);
      powerSpinImg.color = new Color(255, 255, 255, 255);
      LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
      // Returns the badge to its rest place and size, undoing the shrink loop started in
      // ShowPowerModeOnReset.
      powerSpinImg.transform.localPosition = new Vector3(0, -20f, 0);
      powerSpinImg.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

      var winLoseTxt = gameS.Result.GetChild(0).GetComponent<Image>();
      var prevWinLoseTxt = gameS.Result.GetChild(1).GetComponent<Image>();
      winLoseTxt.color = new Color(255, 255, 255, 255);
      prevWinLoseTxt.color = new Color(255, 255, 255, 255);
    }

  public void ThrowCoins() {
      coinPS.gameObject.SetActive(true);
      coinPS.Play();
      AudioManager.Instance.PlayEffects(Effects.COIN_ANIMATION);
    }

    public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode) {
    }

    public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode) {
      powerSpinImg.gameObject.SetActive(false);
    }

    public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode) {
      Debug.Log(powerSpinValue);
      coinPS.gameObject.SetActive(false);
      // prevSpinMode is false until ScalePowerModeOnSpin has run, so a reset before the first spin
      // only hides the badge.
      if (prevSpinMode && Aptitude.GameController.Instance.playerBonus) {
        //Cancel all existing tweens
        LeanTween.cancel(powerSpinImg.GetComponent<RectTransform>());
        LeanTween.cancel(gameS.Result.GetChild(0).gameObject);
        LeanTween.cancel(gameS.Result.GetChild(1).gameObject);

        powerSpinImg.transform.localPosition = new Vector3(0, -25f, 0);
        powerSpinImg.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Loops the badge's scale between full size and zero each second, as a pulse.
        LeanTween.scale(powerSpinImg.gameObject, new Vector3(0.0f, 0.0f, 0.0f), 1).setLoopPingPong(int.MaxValue);

        var winLoseTxt = gameS.Result.GetChild(0).GetComponent<Image>();
        var prevWinLoseTxt = gameS.Result.GetChild(1).GetComponent<Image>();
        if (Aptitude.GameController.Instance.playerBonus) {
          gameS.Result.localPosition = new Vector3(1.5f, -20f);
        } else {
          gameS.Result.localPosition = new Vector3(1.5f, -20f);
        }
        // The result images start transparent, then fade in and out each second alongside the
        // badge.
        winLoseTxt.color = new Color(255, 255, 255, 0);
        prevWinLoseTxt.color = new Color(255, 255, 255, 0);
        powerSpinImg.gameObject.SetActive(true);

        //Show latest win/loss
        LeanTween.alpha(winLoseTxt.GetComponent<RectTransform>(), 1, 1).setLoopPingPong(int.MaxValue);
        LeanTween.alpha(prevWinLoseTxt.GetComponent<RectTransform>(), 1, 1).setLoopPingPong(int.MaxValue);
      } else {
        powerSpinImg.gameObject.SetActive(false);
      }
    }

    public void ShowPowerModeOnSpin(bool powerSpinMode, int powerSpinValue) {
      LeanTween.cancel(powerSpinImg.rectTransform);
      powerSpinImg.color = new Color32(255, 255, 255, 255);
      // The badge is shown in both branches; only the sprite depends on power mode and the bonus
      // flag.
      powerSpinImg.gameObject.SetActive(true);
      if (powerSpinMode && Aptitude.GameController.Instance.playerBonus) {
        powerSpinImg.gameObject.SetActive(true);
        // Power values map to sprites counting from 1: value 3 uses index 2, and both 0 and 1 use
        // index 0.
        powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? powerSpinValue : powerSpinValue - 1];
      } else {
        powerSpinImg.sprite = powerValSprite[0];
        powerSpinImg.gameObject.SetActive(true);
      }

      powerSpinImg.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
      powerSpinImg.color = new Color(255, 255, 255, 255);
    }

    public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode) {
      // Recorded here for the next ShowPowerModeOnReset.
      prevSpinMode = powerSpinMode;
      prevSpinValue = powerSpinValue;

      LeanTween.cancel(powerSpinImg.rectTransform);
      powerSpinImg.gameObject.SetActive(true);
      if (powerSpinMode && Aptitude.GameController.Instance.playerBonus) {
        powerSpinImg.sprite = powerValSprite[(powerSpinValue == 0) ? powerSpinValue : powerSpinValue - 1];
        powerSpinImg.gameObject.SetActive(true);

        gameS.Result.localPosition = new Vector3(1.5f, -20f);
      } else {
        powerSpinImg.sprite = powerValSprite[0];
        // Outside power mode, or without the bonus, the badge is hidden after the default sprite
        // is set.
        powerSpinImg.gameObject.SetActive(false);

        gameS.Result.localPosition = new Vector3(1.5f, -20f);
      }
      LeanTween.cancel(powerSpinImg.rectTransform);
      powerSpinImg.color = new Color(255, 255, 255, 255);
    }

    private void OnDestroy() {
      if (coinPS != null) {
        // Awake created this instance itself, so it is destroyed here along with the wheel.
        Destroy(coinPS.gameObject);
      }
    }
  }
}
