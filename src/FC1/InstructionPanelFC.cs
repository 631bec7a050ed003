using UnityEngine;

namespace FC1
{
    /// <summary>
    /// The status panel: Game52C shows it with each status message and hides it 3 s later.
    /// </summary>
    public class InstructionPanelFC : MonoBehaviour
    {
        public void EnablePanel(bool enable)
        {
            gameObject.SetActive(enable);
        }
    }
}
