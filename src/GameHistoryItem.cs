using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Button))]

public class GameHistoryItem : MonoBehaviour
{
	/// <summary>
	/// Set by Init. selectButton throws NullReferenceException if Init was never called.
	/// </summary>
	private Action<string> onClick;

	internal void Init(Action<string> onClick)
	{
		this.onClick = onClick;
	}
		public void selectButton()
	{
		// The object's name is the key passed to the callback. Names of length 2 to 5 parse all
		// but their last character, so "123" gives 12. Other lengths leave 0.
		string portName = transform.name;
		Debug.Log (portName);
		if (portName != string.Empty || portName != null) 
		{
			int  number = 0;
			if (portName.Length == 2) 
			{
				int.TryParse (portName.Substring (0, 1), out number);
			} 
			else if (portName.Length == 3) 
			{
				int.TryParse (portName.Substring (0, 2), out number);
			}
			else if (portName.Length == 4) 
			{
				int.TryParse (portName.Substring (0, 3), out number);
			}

			else if (portName.Length == 5) 
			{
				int.TryParse (portName.Substring (0, 4), out number);
			}
		}
		onClick.Invoke (portName);
	}
}
