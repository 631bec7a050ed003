using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A chip of the games that share it (BetChipJJ's shape): a left click makes it the running
/// game's curChip.
/// </summary>
public class HoverButton : HandCursorButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public int chips;
    public bool selected { get; set; }

    public void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (eventData.button == PointerEventData.InputButton.Left)
            SelectChip(chips);
    }

    /// <summary>
    /// Only one chip of its row stays selected.
    /// </summary>
    public void SelectChip(int chip)
    {
        AudioManager.Instance.PlayMusic(Music.CHIPS);
        foreach (Transform sibling in transform.parent)
        {
            if (sibling.GetComponent<HoverButton>())
                sibling.GetComponent<HoverButton>().selected = false;
        }
        switch (UIManager.Instance.game)
        {
            case JJ3.GameJoker jj3:
                jj3.curChip = chip;
                jj3.chipHighlight.localPosition = transform.localPosition;
                break;
        }
        selected = true;
    }
}
