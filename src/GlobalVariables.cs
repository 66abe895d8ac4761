/// <summary>
/// State shared between the game's scenes, its constants, and the keys of its saved data.
/// </summary>
public class GlobalVariables
{
	/// <summary>
	/// 0-based index of the train shown on the train selection screen.
	/// </summary>
	public static int i_CurrentTrainSelected;

	public static eCURRENT_SCENE mCurrentScene;

	public static eMENU_STATE mMenuState;

	/// <summary>
	/// The scene that LoadingScene goes on to.
	/// </summary>
	public static string sSceneToBeLoaded;

	public const int iTotalTrainsAvalaiable = 10;

	public const int iTotalLevels = 20;

	public const int iCashPack1 = 5000;
	public const int iCashPack2 = 15000;
	public const int iCashPack3 = 35000;
	public const int iCashPack4 = 75000;
	public const int iCashPack5 = 150000;
	public const int iCashPack6 = 300000;

	public const int iTrain1Cost = 0;
	public const int iTrain2Cost = 5000;
	public const int iTrain3Cost = 15000;
	public const int iTrain4Cost = 30000;
	public const int iTrain5Cost = 75000;
	public const int iTrain6Cost = 100000;
	public const int iTrain7Cost = 150000;
	public const int iTrain8Cost = 250000;
	public const int iTrain9Cost = 350000;
	public const int iTrain10Cost = 500000;

	public const string sTrainsUnlockedString = "TrainsUnlockedString";
	public const string sTotalTrainsUnlocked = "TotalTrainsUnlocked";
	public const string sTotalUnlockedLevels = "TotalUnlockedLevels";
	public const string sTotalCoinsAvaliable = "TotalCoinsAvaliable";
	public const string sTotalStarsGained = "TotalStarsGained";
	/// <summary>
	/// A prefix: the level number follows it.
	/// </summary>
	public const string sStarsGainedInEachLevel = "StarsGainedInLevel";
	public const string popupRaised = "popupRaised";
}

public enum eMENU_STATE
{
	LevelSelection,
	TrainSelection,
	Store,
	UnlockTrainsPopUp
}

public enum eCURRENT_SCENE
{
	TrainSelection
}

public enum e_TRAINSELECTIONPAGE_sSTATE
{
	ButtonEnabled,
	Animating
}

public enum eACHIEVEMENTSTAG
{
	Unlock_AllTrains
}

public enum eBUTTON_CALL_STATE
{
	BuyCash1,
	BuyCash2,
	BuyCash3,
	BuyCash4,
	BuyCash5,
	BuyCash6,
	UnlockAllLevels,
	UnlockAllVehicles,
	UnlockAllLevelNTrain
}
