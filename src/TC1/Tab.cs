/*
 * Gives hover feedback for one triple-bet tab header. On enter it shows the highlight sprite and
 * on exit the disabled sprite, but only while the tab is neither selected nor marked as bet.
 * tripleNumberPanelSwitch.ChangeTabSprite sets both of those flags.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TC1
{
    public class Tab : MonoBehaviour,IPointerEnterHandler,IPointerExitHandler
    {
        public tripleNumberPanelSwitch.TabState tabState;
        [HideInInspector]public bool isSelected { get; set; }
        [HideInInspector] public bool isBet { get; set; }
        Button button;
        Sprite highlightSprite;
        Sprite normalSprite;
        // Start is called before the first frame update
        void Start()
        {
            button=GetComponent<Button>();
            // Both sprites come from the tripleNumberPanelSwitch three levels up, so the tab has
            // to stay at that depth in the hierarchy.
            highlightSprite = transform.parent.parent.parent.GetComponent<tripleNumberPanelSwitch>().highlightedSprite;
            normalSprite = transform.parent.parent.parent.GetComponent<tripleNumberPanelSwitch>().disableSprite;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            if (!isSelected && !isBet)
            {
                button.image.sprite = highlightSprite;
            }
            
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            if (!isSelected && !isBet)
            {
                button.image.sprite = normalSprite;
            }
        }
    }
}
