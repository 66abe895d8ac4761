using UnityEngine;

public class GameConfigs2018
{
	/// <summary>
	/// The subscribe page's address.
	/// </summary>
	public static string sSubscribePageURL = "http://localhost/subscribe";

	public static void GotoSubscribePage()
	{
		Application.OpenURL(sSubscribePageURL);
	}
}
