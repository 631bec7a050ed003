using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Spin-to-Win games' highlight: TC1's Highlight with no tie to a game. Each of the three
/// highlight rings must have a Text as its first child.
/// </summary>
public class HighlightSTW : MonoBehaviour
{
    public GameObject outerHighlight;
    public GameObject midHighlight;
    public GameObject innerHighlight;
    public GameObject frame;

    Animator animator;

    public GameObject HighLightBG;
    void Start()
    {
        animator = frame.GetComponent<Animator>();
        StopHighlightAnim();
    }

    /// <summary>
    /// Clears all ring texts and deactivates this whole object, not only its children.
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

    internal void EnablePanel(bool v)
    {
        this.gameObject.SetActive(v);
    }
}
