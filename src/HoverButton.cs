using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A chip button of Triple Chance and JJ3 (BetChipJJ's shape): a left click makes its value the
/// running game's curChip. The selected chip is shown at 1.2 scale.
/// </summary>
public class HoverButton : HandCursorButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    public int chips;
    public bool selected { get; set; }

    public void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            SelectChip(chips);
        }
    }

    /// <summary>
    /// Only one chip is selected at a time: every sibling chip is reset before this one is marked.
    /// </summary>
    public void SelectChip(int chip)
    {
        AudioManager.Instance.PlayMusic(Music.CHIPS);
        foreach (Transform sibling in transform.parent)
        {
            sibling.localScale = new Vector3(1f, 1f, 1f);
            if (sibling.GetComponent<HoverButton>())
            {
                sibling.GetComponent<HoverButton>().selected = false;
            }
        }
        switch (UIManager.Instance.game)
        {
            case JJ3.GameJoker jj3:
                jj3.curChip = chip;
                jj3.chipHighlight.localPosition = transform.localPosition;
                break;
            default:
                GetComponentInParent<TC1.Game>().curChip = chip;
                break;
        }
        transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        selected = true;
    }
}
