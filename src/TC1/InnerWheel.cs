/*
 * When OnXAnimComplete runs, it passes UIManager's current power-spin value and mode to the Wheel
 * on the parent object.
 */
using Aptitude;
using UnityEngine;

namespace TC1
{
    public class InnerWheel : MonoBehaviour
    {

        private void OnXAnimComplete()
        {
            transform.parent.GetComponent<Wheel>().ShowPowerModeOnSpin(UIManager.Instance.powerSpinValue,UIManager.Instance.powerSpinMode);

        }
    }
}
