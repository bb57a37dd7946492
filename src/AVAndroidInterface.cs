using UnityEngine;

/// <summary>
/// Calls into the phone's own apps.
/// </summary>
public class AVAndroidInterface {

	/// <summary>
	/// Opens the messaging app with the text as the message body.
	/// </summary>
	public static void sendTextMessage(string message)
	{
		Application.OpenURL("sms:?body=" + System.Uri.EscapeDataString(message));
	}
}
