using UnityEngine;

namespace JJ1
{
    /// <summary>
    /// The instruction panel: shown and hidden by the game.
    /// </summary>
    public class InstructionPanelJJ : MonoBehaviour
    {
        public void EnablePanel(bool enable)
        {
            gameObject.SetActive(enable);
        }
    }
}
