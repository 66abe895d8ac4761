using UnityEngine;

public class AchievementsHandler : MonoBehaviour
{
	public static AchievementsHandler Instance;

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Earns the tag's achievement once, saved under the tag's name, when its condition is met.
	/// </summary>
	public void CheckForAchievements(eACHIEVEMENTSTAG _tag)
	{
		if (PlayerPrefs.HasKey(_tag.ToString()))
		{
			return;
		}
		if (_tag == eACHIEVEMENTSTAG.Unlock_AllTrains && PlayerPrefs.GetInt(GlobalVariables.sTotalTrainsUnlocked) >= GlobalVariables.iTotalTrainsAvalaiable)
		{
			PlayerPrefs.SetInt(_tag.ToString(), 1);
			Debug.Log("Achievement earned: " + _tag);
		}
	}
}
