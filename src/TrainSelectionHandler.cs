/*
 * Runs the train-selection menu, keeping unlock progress and coins in PlayerPrefs and driving the
 * camera, train animations and UI panels. Unlocks are stored as a string with one '0'/'1'
 * character per train, next to an unlocked count. The current train is the zero-based
 * GlobalVariables.i_CurrentTrainSelected, while most methods take a one-based trainID. Button
 * names arrive through OnButtonClick, which dispatches on GlobalVariables.mMenuState; transitions
 * park that state at LevelSelection, which no case handles, play animations, and then restore the
 * real state through a delayed ChnageState call. Purchase results come back through
 * CallBackFromInterfaceHandler, which updates the stored data and refreshes the same UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainSelectionHandler : MonoBehaviour
{
	/// <summary>
	/// Public static handle, assigned in Awake.
	/// </summary>
	public static TrainSelectionHandler Instance;

	/// <summary>
	/// These four arrays are parallel and are read at index trainID - 1 in
	/// SetVisibilityOfBuyButton. Because each one is declared with an explicit size, its
	/// initializer must hold exactly iTotalTrainsAvalaiable entries or the code does not compile.
	/// </summary>
	private string[] Train_names = new string[GlobalVariables.iTotalTrainsAvalaiable] {
        "Lanceman Scot", "Trans Riviera", "Maddington Rail", "Tinyman Flight", "Ornish Scot",
    "Cathredal Flyer", "Dorset Belle", "Jetsetter Dream", "Highland Track", "Lancastrian Trot"};

	private string[] Train_ptype = new string[GlobalVariables.iTotalTrainsAvalaiable] { 
        "COAL", "STEAM", "COAL","STEAM", "ELECTRIC", "SOLAR", "ELECTRIC", "SOLAR", "ELECTRIC",
    "STEAM"};

	private string[] Train_Guage = new string[GlobalVariables.iTotalTrainsAvalaiable] {
        "1800MM", "1970MM", "1625MM", "1762MM", "1824MM", "1400MM", "1600MM", "1700MM", "1865MM",
    "1926MM"};

	/// <summary>
	/// Shown with "KW" appended.
	/// </summary>
	private string[] Train_pOut = new string[GlobalVariables.iTotalTrainsAvalaiable] {
        "750", "820", "910","980",
        "1050", "1110", "1200", "1510", "1715", "1900"
	};


	public bool IsResetData;

	public TrainSelectionCamera _cameraScr;

	public SelectionTrainScript[] _selectionTrainScrs;

	public ButtonAnims _TrainSelectionUI;

	public ButtonAnims _ShopPage;

	public ButtonAnims _UnlockPopUp;

	public Image _NextButton;

	public Image _PrevButton;

	public Transform _centerPos;

	public Transform _CenterRotatingBase;

	public bool mb_IsCameraRotationEnable;

	/// <summary>
	/// A second input gate in front of mMenuState. Any value other than ButtonEnabled makes
	/// OnButtonClick ignore every click; Play and Back set Animating just before a scene load.
	/// </summary>
	public e_TRAINSELECTIONPAGE_sSTATE mState;

	public GameObject _trainselectionpage;
	public GameObject _Shoppage;

	public Text FreeCashText;



	[SerializeField]
	private Image _gPlayButton;

	[SerializeField]
	private Image _gBuyButton;

	[SerializeField]
	private Text _gBuyText;

	[SerializeField]
	private Image _gPriceTag;

	[SerializeField]
	private Text _tTrainCost;

	[SerializeField]
	private Text _tAvaliableCoinCount;

	[SerializeField]
	private Text _tAvaliableStarCount;

	public GameObject _fconnect_btn;

	public GameObject freeCash_btn;

	public GameObject contentViewer;

	public GameObject prev_btn;

	public GameObject Next_btn;

	[SerializeField]
	private Image _gUnlockAllTrainButton;

	[SerializeField]
	private RectTransform _scrollContent;

	private eMENU_STATE _state;

	/// <summary>
	/// Set to +1 by Prev and -1 by Next, so i_CurrentTrainSelected + previousTrainOffset is the
	/// index of the train that was current before the change.
	/// </summary>
	private int previousTrainOffset = 1;

	public Text Train_name_txt, Train_pType_txt, Train_Guage_txt, Train_pOut_txt;

	public Text sharePop_txt;

	[SerializeField]
	private Text _AllTrainsText;
	/// <summary>
	/// True only for the first SetButtonvisibilityInStart after Start, so the unlock popup is
	/// considered on entering the page, not after each train change.
	/// </summary>
	private bool isCallFromStart;

	private void Awake()
	{
		// Brings the two stored forms of "all trains unlocked" into agreement before anything
		// reads them; this runs before Instance is assigned.
		CheckAllTrainsUnlocked();
		Instance = this;
		mState = e_TRAINSELECTIONPAGE_sSTATE.ButtonEnabled;
		GlobalVariables.mCurrentScene = eCURRENT_SCENE.TrainSelection;
		MenuPageHandler.IntrainUnlockShare = false;
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void enableCameraRotation()
	{
		mb_IsCameraRotationEnable = true;
	}

	/// <summary>
	/// Sets character index 1 (the second train) to '1', rebuilding the string one character at a
	/// time, and first seeds the default where only the first train is unlocked. Unlike
	/// OnUnlockTrain, it leaves sTotalTrainsUnlocked and the buttons untouched.
	/// </summary>
	public void OnUnlockTraina()
	{

		if (!PlayerPrefs.HasKey(GlobalVariables.sTrainsUnlockedString))
		{
			PlayerPrefs.SetString(GlobalVariables.sTrainsUnlockedString, "1000000000");
		}
		string val;
		val = PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString);
		// Already unlocked: nothing to write. Assumes the stored string has at least two
		// characters.
		if (val.Substring(1, 1) == "1")
		{
			return;
		}
		string pval;
		pval = string.Empty;


		for (int tt = 0; tt < val.Length; tt++)
		{
			if (tt == 1)
			{
				pval += "1";
			}
			else
			{
				pval += val[tt];
			}
		}
		val = pval;
		PlayerPrefs.SetString(GlobalVariables.sTrainsUnlockedString, val);
		Debug.Log(" aa :: : " + val);
	}

	private void Start()
	{

		Debug.LogError("Checking Only On time" + PlayerPrefs.GetInt(GlobalVariables.sTotalUnlockedLevels));
		// The keys "tt" and "tf" make each of these calls happen once: the first when the
		// unlocked-level count is exactly 3, the second when it is exactly 5.
		if ((PlayerPrefs.GetInt(GlobalVariables.sTotalUnlockedLevels) == 3) && ! (PlayerPrefs.HasKey("tt")))
		{
			PlayerPrefs.SetInt("tt", 1);
			Btm_IABManager.mee.BUY(8);
			Debug.LogError("Checking Only On time");
		}
		if ((PlayerPrefs.GetInt(GlobalVariables.sTotalUnlockedLevels) == 5) && ! (PlayerPrefs.HasKey("tf")))
		{
			PlayerPrefs.SetInt("tf", 1);
			Btm_IABManager.mee.BUY(8);
			Debug.LogError("Checking Only On time");
		}
		// Must be set before the delayed SetButtonvisibilityInStart reads it.
		isCallFromStart = true;
		SetCoinAndStarData();
		SetCameraToCurrentlySelectedTrain();
		// Invoke looks methods up by name string, so renaming a target method stops the call
		// without a compile error; this holds for every Invoke here.
		Invoke("SetButtonvisibilityInStart", 1f);
		SetFreeCashProperties();
		DisablePages(true, false);
		// The >= test also covers a stored count above the total.
		if (PlayerPrefs.GetInt(GlobalVariables.sTotalTrainsUnlocked) >= GlobalVariables.iTotalTrainsAvalaiable)
		{
			_gUnlockAllTrainButton.enabled = false;
			_gUnlockAllTrainButton.gameObject.GetComponent<Button>().interactable = false;
			_UnlockPopUp.gameObject.SetActive(false);
		}


	}
	/// <summary>
	/// Both flags default to false, so a bare call hides both pages.
	/// </summary>
	private void DisablePages(bool trainsele=false,bool Shoppage=false)
	{
		_trainselectionpage.SetActive(trainsele);
		_Shoppage.SetActive(Shoppage);


	}
	public void GetFreeCash()
	{
	}

	public void SetFreeCashProperties()
	{
	}

	private void CheckForAchievements()
	{
		AchievementsHandler.Instance.CheckForAchievements(eACHIEVEMENTSTAG.Unlock_AllTrains);
	}

	/// <summary>
	/// Shared by Start (after 1 s) and by Prev/Next (after 1.5 s). On entry it lets
	/// CheckForUnlockPopUp choose between the popup and the normal UI; later calls just bring the
	/// UI back. It then refreshes Play/Buy for the current train, converting to a one-based ID, and
	/// enables camera rotation one second later.
	/// </summary>
	private void SetButtonvisibilityInStart()
	{
		SetVisibilityOfButtons();
		if (isCallFromStart)
		{
			CheckForUnlockPopUp();
		}
		else
		{
			trainSelectionUIVisibility(true);
		}
		isCallFromStart = false;
		SetVisibilityOfBuyButton(GlobalVariables.i_CurrentTrainSelected + 1);
		Invoke("enableCameraRotation", 1f);
	}

	public void OnButtonClick(string _btnName)
	{
		if (mState != e_TRAINSELECTIONPAGE_sSTATE.ButtonEnabled)
		{
			return;
		}
		Debug.Log(_btnName + " mstate : " + GlobalVariables.mMenuState);
		// Next, Prev and PrevStore park the menu state at LevelSelection before moving. Further
		// clicks then fall through this switch until trainSelectionUIVisibility restores
		// TrainSelection 0.75 s after the UI returns.
		switch (GlobalVariables.mMenuState)
		{
			case eMENU_STATE.TrainSelection:
				if (_btnName == "Next" || _btnName == "NextStore")
				{
					SoundController.Instance.OnButtonClick();
					GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
					OnNextClick();
				}
				else if (_btnName == "Prev")
				{
					SoundController.Instance.OnButtonClick();
					GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
					OnPrevClick();
				}
				else if (_btnName == "PrevStore")
				{
					SoundController.Instance.OnButtonClick();
					GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
					OnPrevClick();
				}
				else if (_btnName == "freeCash" || _btnName == "Buy5" || _btnName == "Buy6")
				{
					GetFreeCash();
				}
				else if (_btnName == "Shop")
				{
					SoundController.Instance.OnButtonClick();
					mb_IsCameraRotationEnable = false;
					OnShopClick();
				}
				else if (_btnName == "Play")
				{
					// A locked train ignores Play entirely, without even the click sound.
					if (CheckWhetherTrainUnlocked(GlobalVariables.i_CurrentTrainSelected + 1))
					{
						SoundController.Instance.OnButtonClick();
						_cameraScr.FadeToLoading();
						mb_IsCameraRotationEnable = false;
						mState = e_TRAINSELECTIONPAGE_sSTATE.Animating;
						// The 0.5 s delay gives FadeToLoading time to run before the scene
						// changes.
						Invoke("OnPlayClick", 0.5f);
					}
				}
				else if (_btnName == "Back" || _btnName == "UnityBackButton")
				{
					SoundController.Instance.OnButtonClick();
					mState = e_TRAINSELECTIONPAGE_sSTATE.Animating;
					_cameraScr.FadeToLoading();
					Invoke("OnBackButtonClick", 0.5f);
				}
				else if (_btnName == "Buy")
				{
					SoundController.Instance.OnButtonClick();
					OnBuyTrainClick();
				}
				else if (_btnName == "UnlockAllTrain")
				{
					SoundController.Instance.OnButtonClick();
					Btm_IABManager.mee.BUY(8);
					// The purchase result comes back into CallBackFromInterfaceHandler as
					// UnlockAllVehicles.
					ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.UnlockAllVehicles, string.Empty, CallBackFromInterfaceHandler);
				}
				break;
			case eMENU_STATE.Store:
				if (_btnName == "Close" || _btnName == "UnityBackButton")
				{
					SoundController.Instance.OnButtonClick();
					OnShopclose();
				}
				else if (_btnName == "NextStore")
				{
					SoundController.Instance.OnButtonClick();
					// The store arrows slide contentViewer between local x -732 and 254 and show
					// only the arrow that leads the other way; 254 matches the scroll reset in
					// OnShopClick.
					iTween.MoveTo(contentViewer, iTween.Hash("x", -732, "islocal", true));
					prev_btn.SetActive(true);
					Next_btn.SetActive(false);
				}
				else if (_btnName == "PrevStore")
				{
					SoundController.Instance.OnButtonClick();
					iTween.MoveTo(contentViewer, iTween.Hash("x", 254, "islocal", true));
					Next_btn.SetActive(true);
					prev_btn.SetActive(false);
				}
				else if (_btnName == "Buy1")
				{
					SoundController.Instance.OnButtonClick();
				}
				else if (_btnName == "Buy2")
				{
					SoundController.Instance.OnButtonClick();
				}
				else if (_btnName == "Buy3")
				{
					SoundController.Instance.OnButtonClick();
				}
				else if (_btnName == "Buy4")
				{
					SoundController.Instance.OnButtonClick();
				}
				else if (_btnName == "Buy5")
				{
					SoundController.Instance.OnButtonClick();
				}
				else if (_btnName == "Buy6")
				{
					SoundController.Instance.OnButtonClick();
					Btm_IABManager.mee.BUY(5);
				}
				else if (_btnName == "NoAds")
				{
					SoundController.Instance.OnButtonClick();
				}
				else if (_btnName == "UnlockAllLevels")
				{
					SoundController.Instance.OnButtonClick();
				}
				else if (_btnName == "UnlockAllTrains")
				{
					SoundController.Instance.OnButtonClick();
				}
				else if (_btnName == "UnlockAllLevelsAndTrains")
				{
					SoundController.Instance.OnButtonClick();
				}
				break;
			case eMENU_STATE.UnlockTrainsPopUp:
				// In the popup state only Close, the Unity back button and UnlockAllTrains are
				// handled.
				if (_btnName == "Close" || _btnName == "UnityBackButton")
				{
					SoundController.Instance.OnButtonClick();
					CloseUnlockTrainPopUp();
				}
				else if (_btnName == "UnlockAllTrains")
				{
					SoundController.Instance.OnButtonClick();
					Btm_IABManager.mee.BUY(8);
					ExternalInterfaceHandler.Instance.OnExternalCallFromGame(eBUTTON_CALL_STATE.UnlockAllVehicles, string.Empty, CallBackFromInterfaceHandler);
				}
				break;
		}
	}

	/// <summary>
	/// Cash-pack results only choose an amount, and the coins are added once after the switch.
	/// Unlock results rewrite stored data and hide the matching shop buttons. FindObjectOfType can
	/// return null when no such component exists, hence the checks.
	/// </summary>
	public void CallBackFromInterfaceHandler(eBUTTON_CALL_STATE _state, string _status)
	{		
		int coinsInc = 0;
		ButtonVisibilityForShopAndChangeText shp_=null;
		switch (_state)
		{
			case eBUTTON_CALL_STATE.BuyCash1:
				coinsInc = GlobalVariables.iCashPack1;
				break;
			case eBUTTON_CALL_STATE.BuyCash2:
				coinsInc = GlobalVariables.iCashPack2;
				break;
			case eBUTTON_CALL_STATE.BuyCash3:
				coinsInc = GlobalVariables.iCashPack3;
				break;
			case eBUTTON_CALL_STATE.BuyCash4:
				coinsInc = GlobalVariables.iCashPack4;
				break;
			case eBUTTON_CALL_STATE.BuyCash5:
				coinsInc = GlobalVariables.iCashPack5;
				break;
			case eBUTTON_CALL_STATE.BuyCash6:
				coinsInc = GlobalVariables.iCashPack6;
				break;
			case eBUTTON_CALL_STATE.UnlockAllLevels:
				shp_ = FindObjectOfType<ButtonVisibilityForShopAndChangeText>();
				if (shp_)
				{
					shp_.DisableUnlockAllLevelButton();
				}
				break;
			// Both paths close the popup. On the share path, OnUnlockTrain finds the bit already
			// set by UnlockAllTrains and returns. The flag is cleared afterwards so the next
			// purchase starts on the plain path.
			case eBUTTON_CALL_STATE.UnlockAllVehicles:
				UnlockAllTrains();
				sharePop_txt.text = string.Empty;
				if (MenuPageHandler.IntrainUnlockShare == false)
				{
					CloseUnlockTrainPopUp();
				}
				else
				{
					OnUnlockTrain(GlobalVariables.i_CurrentTrainSelected + 1);
					CheckWhetherTrainUnlocked(GlobalVariables.i_CurrentTrainSelected + 1);
					CloseUnlockTrainPopUp();
				}
				MenuPageHandler.IntrainUnlockShare = false;
				shp_ = FindObjectOfType<ButtonVisibilityForShopAndChangeText>();
				if (shp_)
				{
					shp_.DisableUnlockAllTrainButton();
				}
				break;
			case eBUTTON_CALL_STATE.UnlockAllLevelNTrain:
				UnlockAllTrains();
				// Forwards a follow-up UnlockAllLevels result with the same status through
				// ExternalInterfaceIAPListener.
				ExternalInterfaceHandler.Instance.GetComponent<ExternalInterfaceIAPListener>().SendCallBackFromIAP(eBUTTON_CALL_STATE.UnlockAllLevels, _status);
				shp_ = FindObjectOfType<ButtonVisibilityForShopAndChangeText>();
				if (shp_)
				{
					shp_.DisableUnlockAllLevelButton();
				}
				break;
		}
		// Unlock results leave coinsInc at 0, so only cash packs change the coin total.
		if (coinsInc > 0)
		{
			int coins = PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable);
			coins += coinsInc;
			PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, coins);
			SetCoinAndStarData();
		}
	}

	/// <summary>
	/// The star label is written twice: first from the stored total, then by StarsCount after it
	/// recomputes that total.
	/// </summary>
	private void SetCoinAndStarData()
	{
		_tAvaliableCoinCount.text = string.Empty + PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable);
		_tAvaliableStarCount.text = string.Empty + PlayerPrefs.GetInt(GlobalVariables.sTotalStarsGained);
		StarsCount();
	}
	/// <summary>
	/// Shows the unlock popup again and returns input to the train-selection state at once, with no
	/// animation delay.
	/// </summary>
	public void SetCoinAndClose()
	{
		_tAvaliableCoinCount.text = string.Empty + PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable);
		_UnlockPopUp.gameObject.SetActive(true);
		GlobalVariables.mMenuState = eMENU_STATE.TrainSelection;
	}

	private void Update()
	{
		// Re-reads every frame, so the label follows coin changes made by any code that writes the
		// same key.
		_tAvaliableCoinCount.text = string.Empty + PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable);
	}

	/// <summary>
	/// Rebuilds the star total from the per-level keys 1..iTotalLevels; a missing key reads as 0.
	/// Example: levels with 3, 2 and no stars give a total of 5, which is stored and shown.
	/// </summary>
	private void StarsCount()
	{
		int totalStars = 0;
		for (int i = 1; i <= GlobalVariables.iTotalLevels; i++)
		{
			string key = GlobalVariables.sStarsGainedInEachLevel + i.ToString();
			totalStars += PlayerPrefs.GetInt(key);
		}
		PlayerPrefs.SetInt(GlobalVariables.sTotalStarsGained, totalStars);
		Debug.Log("Total Stars : " + totalStars);
		_tAvaliableStarCount.text = PlayerPrefs.GetInt(GlobalVariables.sTotalStarsGained).ToString();
	}

	/// <summary>
	/// Example: 20000 coins and a cost of 15000 leave 5000 and unlock the train. With too few
	/// coins, BUY(8) is called instead. An ID outside 1..10 costs 0 in getTrainCost.
	/// </summary>
	private void OnBuyTrainClick()
	{
		int trainID = GlobalVariables.i_CurrentTrainSelected + 1;
		int trainCost = getTrainCost(GlobalVariables.i_CurrentTrainSelected + 1);
		int coins = PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable);
		if (coins >= trainCost)
		{
			coins -= trainCost;
			OnUnlockTrain(trainID);
			PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, coins);
			SetCoinAndStarData();
			CheckWhetherTrainUnlocked(trainID);
			SetVisibilityOfBuyButton(GlobalVariables.i_CurrentTrainSelected + 1);
			CheckAllTrainsUnlocked();
			return;
		}
		Btm_IABManager.mee.BUY(8);
	}

	private void OnBackButtonClick()
	{
		// Records the target scene and then loads LoadingScene.
		GlobalVariables.sSceneToBeLoaded = "MenuScene";
		Application.LoadLevel("LoadingScene");
	}

	/// <summary>
	/// Showing also restores TrainSelection 0.75 s later; hiding only reverses the animations and
	/// leaves the menu state alone.
	/// </summary>
	private void trainSelectionUIVisibility(bool isVisible)
	{
		if (isVisible)
		{
			_TrainSelectionUI.CallAllAnims();
			_state = eMENU_STATE.TrainSelection;
			Invoke("ChnageState", 0.75f);
		}
		else
		{
			_TrainSelectionUI.ReverseAll();
		}
	}

	private void OnButtonClickForTrainChange()
	{
		mb_IsCameraRotationEnable = false;
		Invoke("SetCameraToCurrentlySelectedTrain", 0f);
	}

	/// <summary>
	/// Points the camera at the current train's front view and resets the trains on either side of
	/// it.
	/// </summary>
	private void SetCameraToCurrentlySelectedTrain()
	{
		mb_IsCameraRotationEnable = false;
		Debug.Log(GlobalVariables.i_CurrentTrainSelected + " --- : " + _selectionTrainScrs[GlobalVariables.i_CurrentTrainSelected]);
		_cameraScr.ChangeTrainCamera(_selectionTrainScrs[GlobalVariables.i_CurrentTrainSelected].TrainFrontViewCameraPos, _selectionTrainScrs[GlobalVariables.i_CurrentTrainSelected].TrainEngineTarget);
		ResetToOriginalPos();
	}

	/// <summary>
	/// Resets only neighbours that exist. Examples with ten trains: index 0 resets 1, index 9
	/// resets 8, index 4 resets 3 and 5.
	/// </summary>
	private void ResetToOriginalPos()
	{
		if (GlobalVariables.i_CurrentTrainSelected > 0 && GlobalVariables.i_CurrentTrainSelected < GlobalVariables.iTotalTrainsAvalaiable - 1)
		{
			_selectionTrainScrs[GlobalVariables.i_CurrentTrainSelected - 1].ResetToOriginalPos();
			_selectionTrainScrs[GlobalVariables.i_CurrentTrainSelected + 1].ResetToOriginalPos();
		}
		else if (GlobalVariables.i_CurrentTrainSelected == 0)
		{
			_selectionTrainScrs[GlobalVariables.i_CurrentTrainSelected + 1].ResetToOriginalPos();
		}
		else if (GlobalVariables.i_CurrentTrainSelected == GlobalVariables.iTotalTrainsAvalaiable - 1)
		{
			_selectionTrainScrs[GlobalVariables.i_CurrentTrainSelected - 1].ResetToOriginalPos();
		}
	}

	private void setRotatingBaseToProperEntryRotation()
	{
		// Changes only the base's y angle, keeping x and z, before the train starts moving in.
		_CenterRotatingBase.localRotation = Quaternion.Euler(_CenterRotatingBase.localEulerAngles.x, _selectionTrainScrs[GlobalVariables.i_CurrentTrainSelected].mf_AngleForTrain, _CenterRotatingBase.localEulerAngles.z);
		MoveTrainToCenterpart();
	}

	private void MoveTrainToCenterpart()
	{
		// The 3 s Invoke fires while the 3 s move, started after a 0.25 s delay, is still
		// finishing.
		iTween.MoveTo(_selectionTrainScrs[GlobalVariables.i_CurrentTrainSelected].gameObject, iTween.Hash("position", _centerPos, "time", 3f, "delay", 0.25f, "easetype", iTween.EaseType.easeInOutQuad));
		Invoke("SetParentAndStartRotation", 3f);
	}

	/// <summary>
	/// Last step of the entry chain: parents the centred train to the base, enables
	/// CenterBaseRotation on it, and brings the UI back.
	/// </summary>
	private void SetParentAndStartRotation()
	{
		_selectionTrainScrs[GlobalVariables.i_CurrentTrainSelected].setParent(_CenterRotatingBase);
		_CenterRotatingBase.GetComponent<CenterBaseRotation>().enabled = true;
		trainSelectionUIVisibility(true);
	}

	/// <summary>
	/// Start of the exit-and-entry chain: rotate the base to the old train's angle (1 s), send that
	/// train home (3.1 s), turn the base to the new train's angle, move the new train in (3 s),
	/// then parent it and rotate.
	/// </summary>
	private void setRotationBaseToTrainProperExitAniamtion()
	{
		_CenterRotatingBase.GetComponent<CenterBaseRotation>().enabled = false;
		// Uses previousTrainOffset to address the train that was centred before the index changed.
		iTween.RotateTo(_CenterRotatingBase.gameObject, iTween.Hash("y", _selectionTrainScrs[GlobalVariables.i_CurrentTrainSelected + previousTrainOffset].mf_AngleForTrain, "time", 1f, "easetype", iTween.EaseType.linear, "islocal", true));
		Invoke("MoveTrainToItsPosition", 1f);
	}

	private void MoveTrainToItsPosition()
	{
		// Unparented first, so the move to _startPos is not carried by the rotating base.
		_selectionTrainScrs[GlobalVariables.i_CurrentTrainSelected + previousTrainOffset].setParent(null);
		iTween.MoveTo(_selectionTrainScrs[GlobalVariables.i_CurrentTrainSelected + previousTrainOffset].gameObject, iTween.Hash("position", _selectionTrainScrs[GlobalVariables.i_CurrentTrainSelected + previousTrainOffset]._startPos, "time", 3f, "delay", 0.25f, "easetype", iTween.EaseType.easeInOutQuad));
		Invoke("setRotatingBaseToProperEntryRotation", 3.1f);
	}

	private void OnPrevClick()
	{
		// The index is clamped at 0, and nothing moves when it already was 0: the input lock taken
		// by OnButtonClick is given back.
		GlobalVariables.i_CurrentTrainSelected--;
		if (GlobalVariables.i_CurrentTrainSelected < 0)
		{
			GlobalVariables.i_CurrentTrainSelected = 0;
			GlobalVariables.mMenuState = eMENU_STATE.TrainSelection;
			return;
		}
		// After a Prev, the previously centred train sits at index + 1.
		previousTrainOffset = 1;
		OnButtonClickForTrainChange();
		trainSelectionUIVisibility(false);
		Invoke("SetButtonvisibilityInStart", 1.5f);
	}

	private void OnNextClick()
	{
		GlobalVariables.i_CurrentTrainSelected++;
		// The index is clamped at the last train, and nothing moves when it already was there: the
		// input lock taken by OnButtonClick is given back.
		if (GlobalVariables.i_CurrentTrainSelected >= GlobalVariables.iTotalTrainsAvalaiable)
		{
			GlobalVariables.i_CurrentTrainSelected = GlobalVariables.iTotalTrainsAvalaiable - 1;
			GlobalVariables.mMenuState = eMENU_STATE.TrainSelection;
			return;
		}
		// After a Next, the previously centred train sits at index - 1.
		previousTrainOffset = -1;
		trainSelectionUIVisibility(false);
		Invoke("SetButtonvisibilityInStart", 1.5f);
		OnButtonClickForTrainChange();
	}

	/// <summary>
	/// Disables both the Image and the Button's interactable flag, so a hidden arrow cannot be
	/// clicked: Prev at the first train, Next at the last.
	/// </summary>
	private void SetVisibilityOfButtons()
	{
		if (GlobalVariables.i_CurrentTrainSelected == 0)
		{
			_NextButton.enabled = true;
			_PrevButton.enabled = false;
			_NextButton.gameObject.GetComponent<Button>().interactable = true;
			_PrevButton.gameObject.GetComponent<Button>().interactable = false;
		}
		else if (GlobalVariables.i_CurrentTrainSelected == GlobalVariables.iTotalTrainsAvalaiable - 1)
		{
			_NextButton.enabled = false;
			_PrevButton.enabled = true;
			_NextButton.gameObject.GetComponent<Button>().interactable = false;
			_PrevButton.gameObject.GetComponent<Button>().interactable = true;
		}
		else
		{
			_NextButton.enabled = true;
			_PrevButton.enabled = true;
			_NextButton.gameObject.GetComponent<Button>().interactable = true;
			_PrevButton.gameObject.GetComponent<Button>().interactable = true;
		}
	}

	private void OnPlayClick()
	{
		mState = e_TRAINSELECTIONPAGE_sSTATE.Animating;
		Application.LoadLevel("LevelSelection");
	}

	public void UnlockAllTrains()
	{
		// The string length follows iTotalTrainsAvalaiable, and the arrays force that to ten, so
		// the string matches the "1111111111" compared in CheckAllTrainsUnlocked.
		PlayerPrefs.SetInt(GlobalVariables.sTotalTrainsUnlocked, GlobalVariables.iTotalTrainsAvalaiable);
		string unlockString = string.Empty;
		for (int i = 0; i < GlobalVariables.iTotalTrainsAvalaiable; i++)
		{
			unlockString += "1";
		}
		PlayerPrefs.SetString(GlobalVariables.sTrainsUnlockedString, unlockString);
		CheckWhetherTrainUnlocked(GlobalVariables.i_CurrentTrainSelected + 1);
		SetVisibilityOfBuyButton(GlobalVariables.i_CurrentTrainSelected + 1);
		CheckAllTrainsUnlocked();
	}

	/// <summary>
	/// Syncs both ways: an all-ones string sets the count to the total, and a full count rewrites
	/// the string. The achievement check runs on every call.
	/// </summary>
	public void CheckAllTrainsUnlocked()
	{
		if (PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString) == "1111111111")
		{
			PlayerPrefs.SetInt(GlobalVariables.sTotalTrainsUnlocked, GlobalVariables.iTotalTrainsAvalaiable);
		}
		if (PlayerPrefs.GetInt(GlobalVariables.sTotalTrainsUnlocked) == GlobalVariables.iTotalTrainsAvalaiable)
		{
			PlayerPrefs.SetString(GlobalVariables.sTrainsUnlockedString, "1111111111");
		}
		CheckForAchievements();
	}

	/// <summary>
	/// Creates the default key if it is missing, then reads character trainID - 1. Example:
	/// "1100000000" with trainID 3 reads index 2, '0', so it returns false.
	/// </summary>
	public bool CheckWhetherTrainUnlocked(int trainID)
	{
		if (!PlayerPrefs.HasKey(GlobalVariables.sTrainsUnlockedString))
		{
			PlayerPrefs.SetString(GlobalVariables.sTrainsUnlockedString, "1000000000");
		}
		bool result = false;
		string unlockString = PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString);
		if (unlockString.Substring(trainID - 1, 1) == "1")
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Returns early when the bit is already set, so the count rises once per train, and it is
	/// clamped to the total. Example: "1000000000" with trainID 4 becomes "1001000000" and the
	/// count goes from 1 to 2.
	/// </summary>
	public void OnUnlockTrain(int trainID)
	{
		if (!PlayerPrefs.HasKey(GlobalVariables.sTrainsUnlockedString))
		{
			PlayerPrefs.SetString(GlobalVariables.sTrainsUnlockedString, "1000000000");
		}
		string unlockString;
		unlockString= PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString);
		if (unlockString.Substring(trainID - 1, 1) == "1")
		{
			return;
		}
		string newUnlockString = string.Empty;
		for (int i = 0; i < unlockString.Length; i++)
		{
			if (i == trainID - 1)
			{
				newUnlockString += "1";
			}
			else
			{
				newUnlockString += unlockString[i];
			}
		}
		unlockString = newUnlockString;
		int unlockedCount = PlayerPrefs.GetInt(GlobalVariables.sTotalTrainsUnlocked);
		unlockedCount++;
		if (unlockedCount > GlobalVariables.iTotalTrainsAvalaiable)
		{
			unlockedCount = GlobalVariables.iTotalTrainsAvalaiable;
		}
		Debug.Log(unlockString);
		PlayerPrefs.SetInt(GlobalVariables.sTotalTrainsUnlocked, unlockedCount);
		PlayerPrefs.SetString(GlobalVariables.sTrainsUnlockedString, unlockString);
		SetVisibilityOfBuyButton(trainID);
	}
	/// <summary>
	/// Hides the unlock popup; scheduled once from SetVisibilityOfBuyButton.
	/// </summary>
	void openpopup()
	{
		Debug.Log("open....");
		_UnlockPopUp.gameObject.SetActive(false);
	
	}

	/// <summary>
	/// Three layouts: unlocked shows Play; locked train 2 shows neither Play nor Buy and swaps
	/// freeCash_btn for _fconnect_btn; any other locked train shows Buy with its price. popupRaised
	/// starts as "qwe" and becomes "DONE" the first time train 2 is shown unlocked, so openpopup is
	/// scheduled only once.
	/// </summary>
	public void SetVisibilityOfBuyButton(int trainID)
	{
		if(!PlayerPrefs.HasKey(GlobalVariables.popupRaised))
		{
			PlayerPrefs.SetString(GlobalVariables.popupRaised, "qwe");
		}
		// Defaults reset on every call; only the locked-train-2 branch overrides them.
		_fconnect_btn.SetActive(false);
		freeCash_btn.SetActive(true);
		if (CheckWhetherTrainUnlocked(trainID))
		{
			_gBuyButton.enabled = false;
			_gBuyText.enabled = false;
			_gPlayButton.enabled = true;
			_gPriceTag.enabled = false;
			_gPlayButton.gameObject.GetComponent<Button>().interactable = true;
			_gBuyButton.gameObject.GetComponent<Button>().interactable = false;
			_tTrainCost.text = string.Empty;
			if(trainID==2  && PlayerPrefs.GetString(GlobalVariables.popupRaised) == "qwe")
            {
				Invoke("openpopup", 1f);
				PlayerPrefs.SetString(GlobalVariables.popupRaised,"DONE");
            }
			else if(PlayerPrefs.GetString(GlobalVariables.popupRaised) == "DONE")
			{
				Debug.Log("aaa----");
			}

		}
		else if (trainID == 2)
		{
			_gBuyButton.enabled = false;
			_gBuyText.enabled = false;
			_gPriceTag.enabled = false;
			_gPlayButton.enabled = false;
			_gPlayButton.gameObject.GetComponent<Button>().interactable = false;
			_gBuyButton.gameObject.GetComponent<Button>().interactable = false;
			_fconnect_btn.SetActive(true);
			freeCash_btn.SetActive(false);
			_tTrainCost.text = string.Empty;
			string val = PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString);
			Debug.Log(val);
		}
		else
		{
			_gBuyButton.enabled = true;
			_gBuyText.enabled = true;
			_gPriceTag.enabled = true;
			_gPlayButton.enabled = false;
			_gPlayButton.gameObject.GetComponent<Button>().interactable = false;
			_gBuyButton.gameObject.GetComponent<Button>().interactable = true;
			// Display text only, since the real cost comes from getTrainCost. Above the thousands
			// the figures use two-digit grouping: "1,00,000" is 100,000.
			string text = string.Empty;
			switch (trainID)
			{
				case 1:
					text = string.Empty;
					break;
				case 2:
					text = "5,000";
					break;
				case 3:
					text = "15,000";
					break;
				case 4:
					text = "30,000";
					break;
				case 5:
					text = "75,000";
					break;
				case 6:
					text = "1,00,000";
					break;
				case 7:
					text = "1,50,000";
					break;
				case 8:
					text = "2,50,000";
					break;
				case 9:
					text = "3,50,000";
					break;
				case 10:
					text = "5,00,000";
					break;
			}
			_tTrainCost.text = text;
		}
		Debug.Log("train id " + trainID);
		// trainID must be 1..10, or these array reads throw.
		Train_name_txt.text = Train_names[trainID - 1];
		Train_pType_txt.text = Train_ptype[trainID - 1];
		Train_Guage_txt.text = Train_Guage[trainID - 1];
		Train_pOut_txt.text = Train_pOut[trainID - 1] + "KW";
		if (PlayerPrefs.GetInt(GlobalVariables.sTotalTrainsUnlocked) >= GlobalVariables.iTotalTrainsAvalaiable)
		{
			_gUnlockAllTrainButton.enabled = false;
			_gUnlockAllTrainButton.gameObject.GetComponent<Button>().interactable = false;
		}
	}

	/// <summary>
	/// Maps IDs 1..10 to the GlobalVariables costs; any other ID yields 0.
	/// </summary>
	private int getTrainCost(int trainID)
	{
		int result = 0;
		switch (trainID)
		{
		case 1:
			result = GlobalVariables.iTrain1Cost;
			break;
		case 2:
			result = GlobalVariables.iTrain2Cost;
			break;
		case 3:
			result = GlobalVariables.iTrain3Cost;
			break;
		case 4:
			result = GlobalVariables.iTrain4Cost;
			break;
		case 5:
			result = GlobalVariables.iTrain5Cost;
			break;
		case 6:
			result = GlobalVariables.iTrain6Cost;
			break;
		case 7:
			result = GlobalVariables.iTrain7Cost;
			break;
		case 8:
			result = GlobalVariables.iTrain8Cost;
			break;
		case 9:
			result = GlobalVariables.iTrain9Cost;
			break;
		case 10:
			result = GlobalVariables.iTrain10Cost;
			break;
		}
		return result;
	}

	/// <summary>
	/// Resets the scroll to x 254, the PrevStore position, and shows only the Next arrow. Input
	/// stays parked at LevelSelection until Store is set 1.5 s later (0.5 s here plus 1 s in
	/// SetShopSelectionAfterDelay).
	/// </summary>
	private void OnShopClick()
	{
		DisablePages(false,true);
		ButtonVisibilityForShopAndChangeText component = GameObject.Find("ShopCanvas").GetComponent<ButtonVisibilityForShopAndChangeText>();
		if (component)
		{
			component.CheckButtonVisibility();
		}
		_scrollContent.anchoredPosition = new Vector2(254f, _scrollContent.anchoredPosition.y);
		GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
		_TrainSelectionUI.ReverseAll();
		Invoke("SetShopSelectionAfterDelay", 0.5f);
		prev_btn.SetActive(false);
		Next_btn.SetActive(true);
	}

	private void SetShopSelectionAfterDelay()
	{
		_ShopPage.CallAllAnims();
		_state = eMENU_STATE.Store;
		Invoke("ChnageState", 1f);
	}

	/// <summary>
	/// Commits whatever _state holds when it fires; every delayed step writes _state just before
	/// scheduling this, so when calls overlap, the last value written wins.
	/// </summary>
	private void ChnageState()
	{
		GlobalVariables.mMenuState = _state;
	}

	/// <summary>
	/// The train UI comes back after 0.75 s and takes input again 1 s after that.
	/// </summary>
	private void OnShopclose()
	{
		DisablePages(true,false);
		GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
		_ShopPage.ReverseAll();
		Invoke("SetTrainSelectionAfterDelay", 0.75f);
	}

	private void SetTrainSelectionAfterDelay()
	{
		_state = eMENU_STATE.TrainSelection;
		_TrainSelectionUI.CallAllAnims();
		Invoke("ChnageState", 1f);
	}

	/// <summary>
	/// Skipped once every train is unlocked. Otherwise it counts entries in PlayerPrefs and shows
	/// the popup on every third one, at counts 3, 6, 9 and so on.
	/// </summary>
	private void CheckForUnlockPopUp()
	{
		if (PlayerPrefs.GetInt(GlobalVariables.sTotalTrainsUnlocked) == GlobalVariables.iTotalTrainsAvalaiable)
		{
			trainSelectionUIVisibility(true);
			return;
		}
		int popUpCount = PlayerPrefs.GetInt("UnlockTrainPopUpCount");
		popUpCount++;
		PlayerPrefs.SetInt("UnlockTrainPopUpCount", popUpCount);
		if (popUpCount % 3 == 0)
		{
			ShowUnlockTrainPopUP();
		}
		else
		{
			trainSelectionUIVisibility(true);
		}
	}

	/// <summary>
	/// Hides the train UI first; the popup appears 0.5 s later in callTrainUnlockAfterDelay.
	/// </summary>
	private void ShowUnlockTrainPopUP()
	{
		GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
		_TrainSelectionUI.ReverseAll();
		Invoke("callTrainUnlockAfterDelay", 0.5f);
	}

	/// <summary>
	/// Unlocktrain runs 3 s later and unlocks whichever train is selected at that moment.
	/// </summary>
	public void ShareToUnlockTrain()
	{
		Debug.Log("subscribeToUnlock");
		GameConfigs2018.GotoSubscribePage();
		Invoke("Unlocktrain", 3f);
	}

	void Unlocktrain()
    {
		int trainID = GlobalVariables.i_CurrentTrainSelected + 1;
		OnUnlockTrain(trainID);
	}
	private void callTrainUnlockAfterDelay()
	{
		_state = eMENU_STATE.UnlockTrainsPopUp;
		// Activated before CallAllAnims so its animations play on an active object.
		_UnlockPopUp.gameObject.SetActive(true);
		_UnlockPopUp.CallAllAnims();
		Invoke("ChnageState", 1f);
	}

	/// <summary>
	/// Hides the popup at once with no reverse animation; the train UI returns after 0.75 s.
	/// </summary>
	private void CloseUnlockTrainPopUp()
	{
		GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
		_UnlockPopUp.gameObject.SetActive(false);
		Invoke("SetTrainSelectionAfterDelay", 0.75f);
	}
}
