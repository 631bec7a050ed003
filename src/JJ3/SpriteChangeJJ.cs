using UnityEngine;

namespace JJ3
{
    /// <summary>
    /// The won seat's card image: plays its win animation for 5 seconds (JJ1 ButtonJJ.PlayAnimation).
    /// </summary>
    public class SpriteChangeJJ : MonoBehaviour
    {
        public void PlayAnimation()
        {
            GetComponent<Animator>().enabled = true;
            Invoke("SpriteChange", 5f);
            GetComponent<Animator>().Play("WinAnim");
        }

        void SpriteChange()
        {
            GetComponent<Animator>().enabled = false;
        }
    }
}
