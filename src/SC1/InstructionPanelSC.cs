using UnityEngine;

namespace SC1
{
    /// <summary>
    /// The 16-card instruction panel, shown and hidden by the game.
    /// </summary>
    public class InstructionPanelSC : MonoBehaviour
    {
        public void EnablePanel(bool enable)
        {
            gameObject.SetActive(enable);
        }
    }
}
