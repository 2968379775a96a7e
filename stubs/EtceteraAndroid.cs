// Stand-in for the Etcetera device plug-in: the phone's alert and e-mail composer are only logged,
// and the start delivers the player's answer through alertButtonClickedEvent.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Debug.Log("Alert " + title + ": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
	}

	public static void showEmailComposer(string toAddress, string subject, string body, bool isHTML)
	{
		Debug.Log("E-mail to " + toAddress + ": " + subject);
	}
}

public static class EtceteraAndroidManager
{
	public static Action<string> alertButtonClickedEvent;
}
