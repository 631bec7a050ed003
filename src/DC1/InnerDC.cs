/*
 * Passes UIManager's current power spin value and mode to the WheelDC on the parent object when
 * OnXAnimComplete runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Aptitude;

namespace DC1
{
    public class InnerDC : MonoBehaviour
    {

        void OnXAnimComplete()
        {
            transform.parent.GetComponent<WheelDC>().ShowPowerModeOnSpin(UIManager.Instance.powerSpinValue, UIManager.Instance.powerSpinMode);
        }
    }
}
