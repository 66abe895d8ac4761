using UnityEngine;

/// <summary>
/// Slides a piece of UI in, and back out to the side.
/// </summary>
public class ButtonAnims : MonoBehaviour
{
	public float mf_OutPositionX = -1500f;

	public void CallAllAnims()
	{
		iTween.MoveTo(gameObject, iTween.Hash("x", 0f, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
	}

	public void ReverseAll()
	{
		iTween.MoveTo(gameObject, iTween.Hash("x", mf_OutPositionX, "islocal", true, "time", 0.5f, "easetype", iTween.EaseType.easeInOutQuad));
	}
}
