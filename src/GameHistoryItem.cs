/*
 * A history entry button: Init stores a callback, and selectButton hands it the GameObject's name.
 * Init therefore has to run before the first selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Button))]

public class GameHistoryItem : MonoBehaviour
{
	private Action<string> onClick;

	internal void Init(Action<string> onClick)
	{
		this.onClick = onClick;
	}
		public void selectButton()
	{
		string itemName = transform.name;
		Debug.Log (itemName);
		if (itemName != string.Empty || itemName != null) 
		{
			int  number = 0;
			// Parses every character but the last, so the name "123" gives 12; other lengths leave
			// 0.
			if (itemName.Length == 2) 
			{
				int.TryParse (itemName.Substring (0, 1), out number);
			} 
			else if (itemName.Length == 3) 
			{
				int.TryParse (itemName.Substring (0, 2), out number);
			}
			else if (itemName.Length == 4) 
			{
				int.TryParse (itemName.Substring (0, 3), out number);
			}

			else if (itemName.Length == 5) 
			{
				int.TryParse (itemName.Substring (0, 4), out number);
			}
		}
		onClick.Invoke (itemName);
	}
}
