/*
 * Controls the wheel highlight overlay. It holds three highlight rings, each with a Text child,
 * and a frame whose Animator switches between a playing state and an idle state. Start caches the
 * frame's Animator and puts it into the idle state. Reset clears the ring texts and hides the
 * rings, the frame and the panel itself.
 */
using UnityEngine;
using UnityEngine.UI;
using GameUtils;

namespace TC1
{
    public class Highlight : MonoBehaviour
    {
        public GameObject outerHighlight;
        public GameObject midHighlight;
        public GameObject innerHighlight;
        public GameObject frame;

        Animator animator;

        private Game gameS
        {
            get
            {
                return GetComponentInParent<Game>();
            }
        }

        public Sprite frameImage;

        public GameObject HighLightBG;
        void Start()
        {
            // Start must have run before PlayHighlightAnim, which uses animator without a null
            // check.
            animator = frame.GetComponent<Animator>();
            StopHighlightAnim();
        }

        /// <summary>
        /// The first child of each ring must carry a Text, which is emptied here. The panel itself
        /// is deactivated along with its parts.
        /// </summary>
        public void Reset()
        {
            outerHighlight.SetActive(false);
            outerHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            midHighlight.SetActive(false);
            midHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            innerHighlight.SetActive(false);
            innerHighlight.transform.GetChild(0).GetComponent<Text>().text = string.Empty;
            frame.SetActive(false);
            this.gameObject.SetActive(false);
            if (animator != null)
            {
                animator.gameObject.SetActive(false);
            }
        }

        public void PlayHighlightAnim()
        {
            animator.speed = 1f;
            // A zero-length crossfade jumps straight into the named state.
            animator.CrossFade("wheelframeanim", 0f);
        }

        public void StopHighlightAnim()
        {
            if (animator != null)

            {
                animator.speed = 1f;
                animator.CrossFade("wheelframeanimidle", 0f);
            }
        }

        /// <summary>
        /// Only this panel's active state changes; the rings and the frame keep whatever state they
        /// had.
        /// </summary>
        internal void EnablePanel(bool v)
        {
            this.gameObject.SetActive(v);
        }
    }
}
