/*
 * A chip in DC1's chip row: a left click makes it the game's current chip, clears the selected
 * flag and scale of its siblings, marks itself and moves the game's chip highlight onto its
 * position. Pointer exit restores the look only of chips that are not selected.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace DC1 {
  public class BetChipDC : HandCursorButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler {
    /// <summary>
    /// Found among the parents on each use, so the chip must sit below a GameDC.
    /// </summary>
    private GameDC gameS => GetComponentInParent<GameDC>();

    public int chips;
    public bool selected { get; set; }

    public Transform dummyChipHighliht;

    private void Start() {
    }

    public void OnPointerEnter(PointerEventData eventData) {
    }

    public void OnPointerClick(PointerEventData eventData) {
      base.OnPointerClick(eventData);
      if (eventData.button == PointerEventData.InputButton.Left) {
        SelectChip(chips);
      }
    }

    public void OnPointerExit(PointerEventData eventData) {
      if (!selected) {
        base.OnPointerExit(eventData);

        transform.localScale = new Vector3(1f, 1f, 1f);
        if (dummyChipHighliht) dummyChipHighliht.gameObject.SetActive(false);
      } else {
        //Skip
      }
    }

    public void SelectChip(int chip) {
      AudioManager.Instance.PlayMusic(Music.CHIPS);
      transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
      // REMOVE turns on only when some seat already holds a bet.
      if (gameS.seatBetDict.Count > 0) gameS.EnablePlayButton(GameUtils.ButtonType.REMOVE, true);

      AudioManager.Instance.PlayMusic(Music.CHIPS);
      var childCount = transform.parent.childCount;
      // Only one chip is selected at a time: every sibling is reset before this one is marked.
      // Siblings without BetChipDC only have their scale reset.
      for (int i = 0; i < childCount; i++) {
        transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);
        if (transform.parent.GetChild(i).GetComponent<BetChipDC>()) transform.parent.GetChild(i).GetComponent<BetChipDC>().selected = false;
      }
      gameS.curChip = chip;
      transform.localScale = new Vector3(1f, 1f, 1f);
      gameS.chipHighLight.SetActive(true);
      // The highlight takes this chip's world position.
      gameS.chipHighLight.transform.position = transform.position;
      // Set after the sibling loop, which had cleared it along with the others.
      selected = true;
    }
  }
}
