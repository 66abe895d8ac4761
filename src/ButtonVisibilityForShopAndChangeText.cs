/*
 * Hides each unlock-all offer once its saved count reaches the total, 20 levels or 10 trains;
 * nothing here shows them again.
 */
using UnityEngine;

/// <summary>
/// On the shop page: hides the unlock-all offers that are already bought.
/// </summary>
public class ButtonVisibilityForShopAndChangeText : MonoBehaviour
{
	public GameObject _unlockAllLevelsButton;

	public GameObject _unlockAllTrainsButton;

	public void CheckButtonVisibility()
	{
		// GetInt gives 0 for a missing key, so with no saved data both offers stay shown.
		if (PlayerPrefs.GetInt(GlobalVariables.sTotalUnlockedLevels) >= GlobalVariables.iTotalLevels)
		{
			DisableUnlockAllLevelButton();
		}
		if (PlayerPrefs.GetInt(GlobalVariables.sTotalTrainsUnlocked) >= GlobalVariables.iTotalTrainsAvalaiable)
		{
			DisableUnlockAllTrainButton();
		}
	}

	public void DisableUnlockAllLevelButton()
	{
		_unlockAllLevelsButton.SetActive(false);
	}

	public void DisableUnlockAllTrainButton()
	{
		_unlockAllTrainsButton.SetActive(false);
	}
}
