/*
 * Win summary dialog: SetWinData copies the four strings to their labels unchanged. EnableDialog
 * only toggles visibility, while DisableDia hides the dialog and also sets its scale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DC1 {
	public class WinDialogDC : MonoBehaviour 
	{
		public Text winTxt;
		public Text winSingleTxt;
		public Text winDoubleTxt;
		public Text winTripleTxt;

		public void SetWinData(string winChips , string singleWinChips, string doubleWinChips, string tripleWinChips)
		{
			winTxt.text = winChips;
			winSingleTxt.text = singleWinChips;
			winDoubleTxt.text = doubleWinChips;
			winTripleTxt.text = tripleWinChips;
		}

		public void DisableDia()
		{
			this.gameObject.SetActive (false);
			Resize ();
		}

		public void EnableDialog(bool enable)
		{
			this.gameObject.SetActive (enable);
		}

		public void Resize()
		{
			this.gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
		}
	}
}
