using UnityEngine;
using UnityEngine.UI;

public class DialogMessageUI : MonoBehaviour 
{
	public Text dialogText;
	public Text buttonGrayText;
	public Text buttonBlueText;

	/// <summary>
	/// Each call replaces the message and both button labels with the strings given.
	/// </summary>
	public void ShowMessage( string msg, string buttonGrayMsg, string buttonBlueMsg )
	{
		dialogText.text = msg;
		buttonGrayText.text = buttonGrayMsg;
		buttonBlueText.text = buttonBlueMsg;
	}
}
