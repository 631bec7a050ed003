/*
 * Drives the center wheel's Animator, a coin particle effect and a power-spin badge image tweened
 * with LeanTween. Awake creates the coins as a hidden child of centerWheel and plays
 * "DoubleChance". firstRun is set in Awake and cleared by StartCenterWheelRotation, which decides
 * whether ShowPowerModeOnReset replays that state. The badge is shrunk to 0.4 and lowered 40 units
 * by ScalePowerModeOnSpin and brought back to full size by ShowPowerModeOnSpin. It and the parent
 * Game's Result are shown only while GameController's playerBonus is true.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TC1 {
	public class Wheel : MonoBehaviour 
	{
		public GameObject centerWheel;
		public Sprite[] powerValSprite;
		public Image powerSpinImg;
		public ParticleSystem coinPS { get; set; }
		public GameObject coinPSPrefab;
		public bool firstRun;
		
		private bool previousPowerSpin;
		private int previousPowerValue;

		/// <summary>
		/// GetComponentInParent runs on each access and checks this object and then its ancestors;
		/// without a Game above, Result access throws.
		/// </summary>
		private Game gameS
		{
			get{ return GetComponentInParent<Game>(); }
		}

		void Awake()
		{
			firstRun = true;
			var animator = centerWheel.GetComponent<Animator> ();
			// The prefab copy needs centerWheel and coinPSPrefab assigned before Awake; ThrowCoins
			// activates it.
			coinPS = Instantiate(coinPSPrefab).GetComponent<ParticleSystem>();
			coinPS.gameObject.SetActive (false);
			coinPS.transform.SetParent (centerWheel.transform);
			coinPS.transform.localPosition = new Vector3 (0f, 0f, 0f);
			coinPS.transform.localScale = new Vector3 (0.66f, 0.66f, 0.66f);
			animator.Play ("DoubleChance");
		}

		public void StartCenterWheelRotation (string clip)
		{
			firstRun = false;
			centerWheel.SetActive(true);
			var animator = centerWheel.GetComponent<Animator> ();
            // Duration 0 makes the Animator jump straight to the named state.
            animator.CrossFade (clip, 0.0f);
		}

		public void StopCenterWheelRotation(string clip)
		{
			var animator = centerWheel.GetComponent<Animator> ();
			// firstRun is not touched here, so stopping alone does not block the "DoubleChance"
			// replay on reset.
			animator.CrossFade(clip, 0.0f);
		}

		public void Reset()
		{
		}

		public void CancelTweens()
		{
			powerSpinImg.gameObject.SetActive(false);
			// Requires an Image on centerWheel's first child. Its tweens are cancelled, then it
			// fades to alpha 0 in 0.3 s.
			var centerImg = centerWheel.transform.GetChild (0).GetComponent<Image> ();
			LeanTween.cancel (centerImg.GetComponent<RectTransform> ());
			LeanTween.alpha(centerImg.GetComponent<RectTransform>(), 0f, 0.3f);
		}

		public void ThrowCoins()
		{
			coinPS.gameObject.SetActive (true);
			coinPS.Play ();
			AudioManager.Instance.PlayEffects (Effects.COIN_ANIMATION);
		}

		public void ShowPowerModeBeforeSpin(int powerSpinValue, bool powerSpinMode)
		{
			if (!powerSpinMode) 
			{
				powerSpinImg.gameObject.SetActive(false);
			}
		}

		public void ShowPowerModeAfterSpin(int powerSpinValue, bool powerSpinMode)
		{
			LeanTween.cancel (powerSpinImg.GetComponent<RectTransform> ());
			LeanTween.cancel (gameS.Result.gameObject);
            // Result is recentered in both branches but activated only with the bonus; the badge
            // is shown at opaque white only with the bonus and power mode, and hidden otherwise.
            if (Aptitude.GameController.Instance.playerBonus)
            {
                if (powerSpinMode)
                {
                    powerSpinImg.gameObject.SetActive(true);
                    powerSpinImg.color = new Color32(255, 255, 255, 255);
                }
                gameS.Result.gameObject.SetActive(true);
                gameS.Result.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            else
            {
                powerSpinImg.gameObject.SetActive(false);
                gameS.Result.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
		}

		public void ShowPowerModeOnReset(int powerSpinValue, bool powerSpinMode)
		{
			coinPS.gameObject.SetActive (false);
			// Replays "DoubleChance" only if no rotation has started since Awake.
			if (firstRun)
				centerWheel.GetComponent<Animator> ().Play ("DoubleChance");
			return;
		}

		public void ShowPowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
		{
			previousPowerSpin = powerSpinMode;
			previousPowerValue = powerSpinValue;
			LeanTween.cancel (powerSpinImg.rectTransform);
			powerSpinImg.gameObject.SetActive (false);
			powerSpinImg.color = new Color32(255, 255, 255, 255);
			LeanTween.cancel (gameS.Result.gameObject);
            if (Aptitude.GameController.Instance.playerBonus)
            {
                gameS.Result.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            else
            {
                gameS.Result.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
			if (powerSpinMode)
			{
				// Sprite index is powerSpinValue − 1, with 0 also mapped to index 0. For example,
				// 2 gives index 1, so the array must hold powerSpinValue sprites.
				powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
			}
			else
			{
				powerSpinImg.sprite = powerValSprite [0];
			}
			// These 0.1 s tweens return the badge to scale 1, y 0 and alpha 1 after a
			// ScalePowerModeOnSpin.
			LeanTween.scale (powerSpinImg.rectTransform, new Vector3 (1f, 1f, 1f), 0.1f);
			LeanTween.moveLocalY (powerSpinImg.gameObject, 0f, 0.1f);
			LeanTween.alpha (powerSpinImg.gameObject, 1f, 0.1f);
            if (Aptitude.GameController.Instance.playerBonus)
            {
                if (powerSpinMode)
                {
                    powerSpinImg.gameObject.SetActive(true);
                }
            }
            else
            {
                powerSpinImg.gameObject.SetActive(false);
            }
            return;
		}

		public void ScalePowerModeOnSpin(int powerSpinValue, bool powerSpinMode)
		{
			LeanTween.cancel (powerSpinImg.rectTransform);
			powerSpinImg.color = new Color(255, 255, 255, 255);
			if (powerSpinMode)
			{
				powerSpinImg.sprite = powerValSprite[powerSpinValue == 0 ? 0 : powerSpinValue - 1];
			}
			else
			{
				powerSpinImg.sprite = powerValSprite [0];
			}
			LeanTween.scale (powerSpinImg.GetComponent<RectTransform> (), new Vector3 (0.4f, 0.4f, 0.4f), 0.3f);
			// The completion callback cancels whatever is still tweening the badge's
			// RectTransform.
			LeanTween.moveLocal (powerSpinImg.gameObject, new Vector3 (0f, -40f, 0f), 0.3f).setOnComplete(()=>{LeanTween.cancel (powerSpinImg.GetComponent<RectTransform> ());});
		}

		void OnDestroy()
		{
			Debug.Log ("wheel ps destroyed");
			// Removes the coin particles made in Awake unless Unity has already destroyed them.
			if (coinPS != null)
				Destroy (coinPS.gameObject);
		}
	}
}
