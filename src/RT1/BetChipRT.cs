using UnityEngine;
using UnityEngine.EventSystems;

namespace RT1
{
    /// <summary>
    /// A chip in the chip tray. Clicking it sets the chip value used for new bets and moves the
    /// chip highlight onto it.
    /// </summary>
    public class BetChipRT : HandCursorButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        public int chips;

        private GameR gameS
        {
            get { return GetComponentInParent<GameR>(); }
        }

        public bool selected { get; set; }

        public void OnPointerEnter(PointerEventData eventData)
        {
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                SelectChip(chips);
            }
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            // The selected chip keeps its hover look when the pointer leaves.
            if (!selected)
            {
                base.OnPointerExit(eventData);
            }
        }

        public void SelectChip(int chip)
        {
            AudioManager.Instance.PlayMusic(Music.CHIPS);
            int chipCount = transform.parent.childCount;
            // Every sibling is deselected, so only one chip is selected at a time.
            for (int i = 0; i < chipCount; i++)
            {
                if (transform.parent.GetChild(i).GetComponent<BetChipRT>())
                {
                    transform.parent.GetChild(i).GetComponent<BetChipRT>().selected = false;
                }
            }

            gameS.curChip = chip;
            gameS.SetChipHighLightPos(transform);
            selected = true;
        }
    }
}
