using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The train selection screen's camera: it flies to the selected train's front view, and fades the
/// screen out before another scene loads.
/// </summary>
public class TrainSelectionCamera : MonoBehaviour
{
	public Image _fadeImage;

	public void ChangeTrainCamera(Transform _viewPoint, Transform _lookTarget)
	{
		iTween.MoveTo(gameObject, iTween.Hash("position", _viewPoint, "looktarget", _lookTarget, "time", 1f, "easetype", iTween.EaseType.easeInOutQuad));
	}

	public void FadeToLoading()
	{
		_fadeImage.enabled = true;
	}
}
