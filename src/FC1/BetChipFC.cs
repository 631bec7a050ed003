/*
 * A chip in FC1's chip row: a left click makes it Game52C's current chip, clears the selected flag
 * of every sibling and marks itself. Update then keeps the game's chip highlight on whichever chip
 * is selected, and pointer exit restores the look only of chips that aren't.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace FC1
{
    public class BetChipFC : HandCursorButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        public int chips;
        public Transform dummyChipHighliht;

        private Game52C gameS
        {
            // Looked up among the parents on every access, including each frame in Update.
            get { return GetComponentInParent<Game52C>(); }
        }

        public bool selected { get; set; }

        private void Start()
        {
        }

        private void Update()
        {
            if (selected)
            {
                // Copied as a local position, not a world one.
                gameS.chipHighlight.localPosition = transform.localPosition;
            }
        }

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
            // A selected chip keeps its look when the pointer leaves.
            if (!selected)
            {
                base.OnPointerExit(eventData);
                transform.localScale = new Vector3(1f, 1f, 1f);
                if (dummyChipHighliht)
                {
                    dummyChipHighliht.gameObject.SetActive(false);
                }
            }
        }


        public void SelectChip(int chip)
        {
            AudioManager.Instance.PlayMusic(Music.CHIPS);
            int chipCount = transform.parent.childCount;
            // Siblings without a BetChipFC only have their scale reset.
            for (int i = 0; i < chipCount; i++)
            {
                transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);
                if (transform.parent.GetChild(i).GetComponent<BetChipFC>())
                {
                    transform.parent.GetChild(i).GetComponent<BetChipFC>().selected = false;
                }
            }

            // curChip takes the argument; the click passes this chip's own chips value.
            gameS.curChip = chip;
            transform.localScale = new Vector3(1f, 1f, 1f);
            selected = true;
        }
    }
}
