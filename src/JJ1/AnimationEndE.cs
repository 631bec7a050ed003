/*
 * Hides its own GameObject when DisableObject is called, ending the win animation display.
 */
using UnityEngine;

namespace JJ1
{
    // for winamin animation 
    public class AnimationEndE : MonoBehaviour
    {
        public void DisableObject()
        {
            gameObject.SetActive(false);
        }

    }

}
