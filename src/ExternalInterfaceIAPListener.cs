using UnityEngine;

public class ExternalInterfaceIAPListener : MonoBehaviour
{
	/// <summary>
	/// Where the store's answer comes in. Unlocking all levels is saved here; then the answer goes
	/// to the callback that the game handed to ExternalInterfaceHandler.
	/// </summary>
	public void SendCallBackFromIAP(eBUTTON_CALL_STATE _state, string _status)
	{
		if (_state == eBUTTON_CALL_STATE.UnlockAllLevels)
		{
			PlayerPrefs.SetInt(GlobalVariables.sTotalUnlockedLevels, GlobalVariables.iTotalLevels);
		}
		System.Action<eBUTTON_CALL_STATE, string> callBack = GetComponent<ExternalInterfaceHandler>()._callBack;
		if (callBack != null)
		{
			callBack(_state, _status);
		}
	}
}
