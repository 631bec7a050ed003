using UnityEngine;
using UnityEngine.EventSystems;

namespace JJ1
{
    public class BetChipJJ : HandCursorButton , IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        public int chips;   // chip value to store
        public Transform dummyChipHighliht;   //chip highlight to be used in JJ1 game only
        /// <summary>
        /// Looked up on every access rather than cached; null if no GameJoker is above this chip.
        /// </summary>
        private GameJoker gameS
        {
            get
            {
                return this.GetComponentInParent<GameJoker>();
            }
        }
        public bool selected { get; set; }
        
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {
            if (this.selected)
            {
                // Runs each frame while selected, so the shared highlight keeps following this
                // chip's position.
                this.gameS.chipHighlight.localPosition = this.transform.localPosition;
            }

        }

        // called when mouse cursor hovers over the object
        public void OnPointerEnter(PointerEventData eventData)
        {
        }

        // called when mouse is clicked
        public void OnPointerClick(PointerEventData eventData)
        {
            base.OnPointerClick(eventData);
            // Only the left button selects; other buttons still get the base click handling.
            if (eventData.button == PointerEventData.InputButton.Left)
                this.SelectChip(this.chips);
        }

        // called when mouse cursor hovers away the object
        public void OnPointerExit(PointerEventData eventData)
        {
            // A selected chip keeps its scale and dummy highlight when the pointer leaves.
            if (!this.selected)
            {
                base.OnPointerExit(eventData);
                this.transform.localScale = new Vector3(1f, 1f, 1f);
                if (dummyChipHighliht)
                    dummyChipHighliht.gameObject.SetActive(false);
            }
        }

        // function to select chip and update the chip value for betting 
        public void SelectChip(int chip)
        {
            AudioManager.Instance.PlayMusic(Music.CHIPS);
            // Every sibling chip is reset first so only one BetChipJJ stays selected; siblings
            // without the component are only rescaled.
            for (int i = this.transform.parent.childCount, j = 0; j < i; ++j)
            {
                this.transform.parent.GetChild(j).transform.localScale = new Vector3(1f, 1f, 1f);
                if (this.transform.parent.GetChild(j).GetComponent<BetChipJJ>())
                    this.transform.parent.GetChild(j).GetComponent<BetChipJJ>().selected = false;
            }
            this.gameS.curChip = chip;
            this.transform.localScale = new Vector3(1f, 1f, 1f);
            this.selected = true;
        }
    }
}
