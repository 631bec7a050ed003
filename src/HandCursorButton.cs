/*
 * Enlarges the object to 110% on pointer enter, but only for the S2W and S2W2 game types. Click or
 * exit restores scale 1 in every game type, so other game types never change size.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HandCursorButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler 
{
	private Vector2 hotSpot;
	void Start () 
	{
	}
		
	public void OnPointerEnter(PointerEventData eventData)
	{
		switch (UIManager.Instance.gameType) {
		case GameUtils.GameType.GameS2W :
		case GameUtils.GameType.GameS2W2 :
			transform.localScale = new Vector3 (1.1f, 1.1f, 1.1f);
			break;
		}

	}

	public void OnPointerClick(PointerEventData eventData)
	{
		transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);

	}
}
