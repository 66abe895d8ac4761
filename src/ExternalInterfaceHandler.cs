using UnityEngine;

/// <summary>
/// The game's side of the bridge to the platform (the store). A call keeps the game's callback; the
/// answer comes in through ExternalInterfaceIAPListener on the same object.
/// </summary>
public class ExternalInterfaceHandler : MonoBehaviour
{
	public static ExternalInterfaceHandler Instance;

	public System.Action<eBUTTON_CALL_STATE, string> _callBack;

	private void Awake()
	{
		Instance = this;
	}

	public void OnExternalCallFromGame(eBUTTON_CALL_STATE _state, string _text, System.Action<eBUTTON_CALL_STATE, string> _callBackFunction)
	{
		_callBack = _callBackFunction;
		// The platform side is not part of this project, so nothing answers here.
		Debug.Log("External call: " + _state + " " + _text);
	}
}
