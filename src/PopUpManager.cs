/*
 * Wraps native Android alert dialogs behind a singleton that raises one C# event for the pressed
 * button. ShowAlert hooks the plugin's click event before showing the dialog. On a click,
 * alertViewClickedButton reports index 1 when the title matches the second button and 0 otherwise,
 * then unhooks itself and drops every handler. SetDelegate therefore has to be called again for
 * each alert.
 */
using UnityEngine;

public sealed class PopUpManager : DallaVo.SingletonBase<PopUpManager> 
{
	private PopUpManager()
	{
	}

	public event System.EventHandler alertButtonClicked;
	
	public static void SetDelegate(System.EventHandler ehandler)
	{	
		Instance.alertButtonClicked += ehandler;
	}

	public static void ShowAlert (string title, string message, string buttonTitle1)
	{
		// A null action title makes every click report index 0.
		Instance.actionTitle = null;
		EtceteraAndroidManager.alertButtonClickedEvent += Instance.alertViewClickedButton;
		EtceteraAndroid.showAlert (title, message, buttonTitle1);
	}
	
	public static void ShowAlert (string title, string message, string buttonTitle0, string buttonTitle1)
	{
		Instance.actionTitle = buttonTitle1;
		EtceteraAndroidManager.alertButtonClickedEvent += Instance.alertViewClickedButton;
		EtceteraAndroid.showAlert (title, message, buttonTitle0, buttonTitle1);
	}
	
	public string actionTitle;
	public void alertViewClickedButton(string buttonTitle)
	{
		if (alertButtonClicked != null) 
		{
			int buttonIndex = 0;
			if ((actionTitle != null) && (actionTitle == buttonTitle)) 
			{
				buttonIndex = 1;
			}
			PopUpEventArgs args = new PopUpEventArgs (buttonTitle, buttonIndex);
			alertButtonClicked (this, args);
		}
		EtceteraAndroidManager.alertButtonClickedEvent -= alertViewClickedButton;
		alertButtonClicked = null;
	}
}

public class PopUpEventArgs : System.EventArgs
{
	public string buttonTitle;
	public int buttonIndex;
	public PopUpEventArgs (string buttonTitle, int buttonIndex)
	{
		this.buttonTitle = buttonTitle;
		this.buttonIndex = buttonIndex;
	}
}
