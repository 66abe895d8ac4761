using UnityEngine;

/// <summary>
/// One train of the selection screen: where the camera views it from, and the slot it goes back to.
/// </summary>
public class SelectionTrainScript : MonoBehaviour
{
	public float mf_AngleForTrain;

	public Transform TrainFrontViewCameraPos;

	public Transform TrainEngineTarget;

	public Vector3 _startPos;

	private void Awake()
	{
		_startPos = transform.position;
	}

	public void setParent(Transform _parent)
	{
		transform.parent = _parent;
	}

	public void ResetToOriginalPos()
	{
		setParent(null);
		transform.position = _startPos;
	}
}
