/*
 * Shows the win highlights: three highlight objects with a text label each, a frame, and the
 * center wheel animator reached through the parent GameDC. Start caches the frame's Animator and
 * puts the wheel in its idle clip. StopHighlightAnim picks "DoubleChance" while wheel.firstRun is
 * still true, and "centreWheelAnim" after the first spin.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DC1 {
	public class HighlightDC : MonoBehaviour 
	{
		public GameObject outerHighlight;
		public GameObject midHighlight;	
		public GameObject innerHighlight;
		public GameObject frame;

		private Animator animator;
		public Sprite frameImage;
        public GameObject HighLightBG;

        private GameDC gameS
        {
			get{ return GetComponentInParent<GameDC>(); }
        }

        private void Start()
		{
			animator = frame.GetComponent<Animator> ();
			StopHighlightAnim ();
		}

        public void Reset()
        {
            // this is to disable all highlight's
            outerHighlight.SetActive(false);
            outerHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            midHighlight.SetActive(false);
            midHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            innerHighlight.SetActive(false);
            innerHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            frame.SetActive(false);
            this.gameObject.SetActive(false);
            // The field is only set in Start, so a Reset before Start skips this step.
            if(animator != null)
            {
                animator.gameObject.SetActive(false);
            }
        }

        public void PlayHighlightAnim()
        {
            // This local animator belongs to the center wheel, not the frame animator cached in
            // Start. Its speed is set back to 1 before the clip switch.
            var animator = gameS.wheel.centerWheel.GetComponent<Animator>();
            animator.speed = 1f;
            animator.CrossFade("WinAnim", 0f);
            GetComponent<Animator>().CrossFade("HighLightAnim", 0f);
        }

        public void StopHighlightAnim()
        {
            var animator = gameS.wheel.centerWheel.GetComponent<Animator>();
            animator.speed = 1f;
            if (!gameS.wheel.firstRun)
                animator.CrossFade("centreWheelAnim", 0f);
            else
                animator.CrossFade("DoubleChance", 0f);
        }

        internal void EnablePanel(bool v)
        {
            this.gameObject.SetActive(v);
        }
    }
}
