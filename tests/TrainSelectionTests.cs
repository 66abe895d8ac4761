/*
 * Checks the train selection screen end to end: each test builds the scene with Enter, presses
 * buttons, lets Time.Run play the frames, then reads Screen, PlayerPrefs, GlobalVariables and the
 * printed output. Console.Out is captured so BillingAsks can count billing requests. Store answers
 * never arrive by themselves, so Answer plays them by calling the listener.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The screen through the example's own scene and clock. The tests share statics and saved data,
/// so each starts clean, and all sit in one class, which xunit runs one test at a time.
/// </summary>
public class TrainSelectionTests
{
	private readonly StringWriter _output = new StringWriter();

	private TrainSelectionScene _scene;

	public TrainSelectionTests()
	{
		PlayerPrefs.DeleteAll();
		GlobalVariables.i_CurrentTrainSelected = 0;
		GlobalVariables.mMenuState = eMENU_STATE.LevelSelection;
		GlobalVariables.sSceneToBeLoaded = null;
		Console.SetOut(_output);
	}

	/// <summary>
	/// Reloading drops the last scene's objects and pending Invokes; 5 seconds is 250 frames of
	/// 0.02, which runs Start and any Invoke due by then.
	/// </summary>
	private TrainSelectionHandler Enter()
	{
		_scene = TrainSelectionScene.Build();
		Time.Run(5f);
		return _scene.Handler;
	}

	/// <summary>
	/// Five seconds after each press let moves and Invokes finish before the next press lands.
	/// </summary>
	private void Press(params string[] buttons)
	{
		foreach (string button in buttons)
		{
			_scene.Press(button);
			Time.Run(5f);
		}
	}

	/// <summary>
	/// Counts the billing lines for this product number in all output so far; the text is fixed, so
	/// 8 does not match 18.
	/// </summary>
	private int BillingAsks(int product)
	{
		return Regex.Matches(_output.ToString(), "product " + product + " asked").Count;
	}

	/// <summary>
	/// Calls the listener as the store would, with status paid; the listener passes the state on to
	/// whatever callback ExternalInterfaceHandler last stored.
	/// </summary>
	private static void Answer(eBUTTON_CALL_STATE state)
	{
		ExternalInterfaceHandler.Instance.GetComponent<ExternalInterfaceIAPListener>().SendCallBackFromIAP(state, "paid");
	}

	[Fact]
	public void EnterShowsSavedCoinsStarsAndTheSelectedTrain()
	{
		PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, 7000);
		PlayerPrefs.SetInt(GlobalVariables.sStarsGainedInEachLevel + 1, 3);
		PlayerPrefs.SetInt(GlobalVariables.sStarsGainedInEachLevel + GlobalVariables.iTotalLevels, 2);
		// Levels 1 and 20 give 3 + 2 = 5 stars; level 21 lies past iTotalLevels, and the expected
		// 5 shows its 50 is left out.
		PlayerPrefs.SetInt(GlobalVariables.sStarsGainedInEachLevel + (GlobalVariables.iTotalLevels + 1), 50);
		Enter();
		Assert.Equal("train 1: Lanceman Scot, COAL, 1800MM, 750KW | price - | on: Play | coins 7000 | stars 5 | TrainSelection | popup off | shop off", _scene.Screen());
		Assert.Equal(5, PlayerPrefs.GetInt(GlobalVariables.sTotalStarsGained));
		Assert.Equal(3f, _scene.Camera.transform.position.y);
		Assert.Equal(0f, _scene.Camera.transform.position.x);
	}

	[Fact]
	public void EnterWithALockedTrainShowsBuyOrConnect()
	{
		GlobalVariables.i_CurrentTrainSelected = 2;
		Enter();
		// Index 2 costs 15000, shown with a group separator, and the camera sits at 2 * 30 = 60.
		Assert.Equal("train 3: Maddington Rail, COAL, 1625MM, 910KW | price 15,000 | on: Buy | coins 0 | stars 0 | TrainSelection | popup off | shop off", _scene.Screen());
		Assert.Equal(60f, _scene.Camera.transform.position.x);
		Press("Prev");
		Assert.StartsWith("train 2: Trans Riviera, STEAM, 1970MM, 820KW | price - | on: connect |", _scene.Screen());
	}

	[Fact]
	public void EnterAtThreeAndAtFiveUnlockedLevelsAsksBillingOnceEach()
	{
		PlayerPrefs.SetInt(GlobalVariables.sTotalUnlockedLevels, 3);
		Enter();
		Enter();
		// Repeat entries at one count ask nothing more: two entries at 3 give 1, and the entries
		// at 4, 5 and 5 bring the total only to 2.
		Assert.Equal(1, BillingAsks(8));
		PlayerPrefs.SetInt(GlobalVariables.sTotalUnlockedLevels, 4);
		Enter();
		PlayerPrefs.SetInt(GlobalVariables.sTotalUnlockedLevels, 5);
		Enter();
		Enter();
		Assert.Equal(2, BillingAsks(8));
	}

	[Fact]
	public void BrowseMovesOneTrainAndTheCameraFollows()
	{
		Enter();
		// Next and NextStore each move one train, so two presses end on index 2, with the camera
		// at x 60.
		Press("Next", "NextStore");
		Assert.StartsWith("train 3: Maddington Rail", _scene.Screen());
		Assert.Equal(60f, _scene.Camera.transform.position.x);
		Press("PrevStore");
		Assert.StartsWith("train 2: Trans Riviera", _scene.Screen());
		Press("Prev");
		Assert.StartsWith("train 1: Lanceman Scot", _scene.Screen());
		Assert.Equal(0f, _scene.Camera.transform.position.x);
	}

	[Fact]
	public void EndsTurnTheirButtonOffAndHoldTheTrain()
	{
		TrainSelectionHandler h = Enter();
		Assert.False(h._PrevButton.GetComponent<Button>().interactable);
		Assert.True(h._NextButton.GetComponent<Button>().interactable);
		// PrevStore has no recorded button, so it reaches the handler at the first train; ending
		// on 1 after Next shows the index stayed at 0.
		Press("PrevStore", "Next");
		Assert.Equal(1, GlobalVariables.i_CurrentTrainSelected);
		GlobalVariables.i_CurrentTrainSelected = GlobalVariables.iTotalTrainsAvalaiable - 1;
		h = Enter();
		Assert.False(h._NextButton.GetComponent<Button>().interactable);
		Assert.False(h._NextButton.enabled);
		Assert.True(h._PrevButton.GetComponent<Button>().interactable);
		Press("NextStore", "Prev");
		Assert.Equal(8, GlobalVariables.i_CurrentTrainSelected);
	}

	[Fact]
	public void ClicksAreIgnoredWhileTheScreenAnimatesOrChangesState()
	{
		Enter();
		// Two presses with no frames between: the second lands while the first move runs and is
		// ignored, so the index ends at 1.
		_scene.Press("Next");
		_scene.Press("Next");
		Time.Run(5f);
		Assert.Equal(1, GlobalVariables.i_CurrentTrainSelected);
		GlobalVariables.i_CurrentTrainSelected = 0;
		Enter();
		_scene.Press("Play");
		// Back, pressed right after Play, is ignored: the level still turns to LevelSelection
		// within a second, and no scene is queued for the loader.
		_scene.Press("Back");
		Time.Run(1f);
		Assert.Equal("LevelSelection", Application.loadedLevelName);
		Assert.Null(GlobalVariables.sSceneToBeLoaded);
	}

	[Fact]
	public void BuyWithEnoughCoinsTakesThePriceAndUnlocksTheTrain()
	{
		PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, 20000);
		GlobalVariables.i_CurrentTrainSelected = 2;
		Enter();
		Press("Buy");
		// 20000 - 15000 leaves 5000, and the third character of the unlocked string turns to 1,
		// while the count reaches only 1 though two characters are 1.
		Assert.StartsWith("train 3: Maddington Rail, COAL, 1625MM, 910KW | price - | on: Play | coins 5000 |", _scene.Screen());
		Assert.Equal("1010000000", PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString));
		Assert.Equal(1, PlayerPrefs.GetInt(GlobalVariables.sTotalTrainsUnlocked));
	}

	[Fact]
	public void BuyWithTooFewCoinsAsksBillingAndChangesNothing()
	{
		PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, 12000);
		GlobalVariables.i_CurrentTrainSelected = 2;
		Enter();
		Press("Buy");
		// 12000 is below the 15000 price, so billing is asked, and the coins, the string and the
		// Buy button stay as they were.
		Assert.Equal(1, BillingAsks(8));
		Assert.Equal(12000, PlayerPrefs.GetInt(GlobalVariables.sTotalCoinsAvaliable));
		Assert.Equal("1000000000", PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString));
		Assert.Contains("on: Buy", _scene.Screen());
	}

	[Fact]
	public void PlayFadesAndLoadsLevelSelectionOnlyForAnUnlockedTrain()
	{
		GlobalVariables.i_CurrentTrainSelected = 2;
		TrainSelectionHandler h = Enter();
		// Called straight on the handler, past Press's check; for the locked third train it
		// neither fades nor loads, and the state stays ButtonEnabled.
		h.OnButtonClick("Play");
		Time.Run(1f);
		Assert.Equal("TrainSelection", Application.loadedLevelName);
		Assert.False(_scene.Camera._fadeImage.enabled);
		Assert.Equal(e_TRAINSELECTIONPAGE_sSTATE.ButtonEnabled, h.mState);
		Press("Prev", "Prev", "Play");
		Assert.True(_scene.Camera._fadeImage.enabled);
		Assert.Equal("LevelSelection", Application.loadedLevelName);
	}

	[Fact]
	public void BackFadesAndLoadsTheMenuThroughTheLoadingScene()
	{
		Enter();
		Press("UnityBackButton");
		Assert.True(_scene.Camera._fadeImage.enabled);
		Assert.Equal("MenuScene", GlobalVariables.sSceneToBeLoaded);
		Assert.Equal("LoadingScene", Application.loadedLevelName);
	}

	[Fact]
	public void ShopOpensPagesThroughAndCloses()
	{
		// With the saved count at 10, the shop hides the unlock-all-trains offer but keeps the
		// levels one.
		PlayerPrefs.SetInt(GlobalVariables.sTotalTrainsUnlocked, GlobalVariables.iTotalTrainsAvalaiable);
		TrainSelectionHandler h = Enter();
		Press("Shop");
		Assert.EndsWith("| Store | popup off | shop on at x 254", _scene.Screen());
		Assert.False(h._trainselectionpage.activeSelf);
		Assert.False(_scene.UnlockAllTrainsButton.activeSelf);
		Assert.True(_scene.UnlockAllLevelsButton.activeSelf);
		Press("NextStore");
		// The next page puts the content 986 further left, from x 254 to -732, and swaps which
		// arrow is shown.
		Assert.EndsWith("shop on at x -732", _scene.Screen());
		Assert.True(h.prev_btn.activeSelf);
		Assert.False(h.Next_btn.activeSelf);
		Press("Buy6");
		Assert.Equal(1, BillingAsks(5));
		Press("PrevStore");
		Assert.EndsWith("shop on at x 254", _scene.Screen());
		Press("Close");
		Assert.EndsWith("| TrainSelection | popup off | shop off", _scene.Screen());
		Assert.True(h._trainselectionpage.activeSelf);
	}

	[Fact]
	public void UnlockAllTrainsUnlocksOnlyOnAPaidAnswer()
	{
		TrainSelectionHandler h = Enter();
		Press("UnlockAllTrain");
		Assert.Equal(1, BillingAsks(8));
		Assert.Equal("1000000000", PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString));
		Assert.False(PlayerPrefs.HasKey(eACHIEVEMENTSTAG.Unlock_AllTrains.ToString()));
		// The paid answer unlocks all ten trains, saves the count 10 and earns the all-trains
		// achievement.
		Answer(eBUTTON_CALL_STATE.UnlockAllVehicles);
		Time.Run(5f);
		Assert.Equal("1111111111", PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString));
		Assert.Equal(10, PlayerPrefs.GetInt(GlobalVariables.sTotalTrainsUnlocked));
		Assert.Equal(1, PlayerPrefs.GetInt(eACHIEVEMENTSTAG.Unlock_AllTrains.ToString()));
		Assert.False(h._UnlockPopUp.gameObject.activeSelf);
		Assert.EndsWith("| TrainSelection | popup off | shop off", _scene.Screen());
		// Once all trains are unlocked, the next train shows Play and UnlockAllTrain asks billing
		// no more.
		Press("Next", "UnlockAllTrain");
		Assert.Contains("on: Play", _scene.Screen());
		Assert.Equal(1, BillingAsks(8));
	}

	[Fact]
	public void UnlockAllLevelsAndTrainsHidesTheOpenShopsButtons()
	{
		Enter();
		Press("UnlockAllTrain", "Shop");
		// The listener saves levels itself only for UnlockAllLevels, so for this combined state
		// the 20 comes from the callback.
		Answer(eBUTTON_CALL_STATE.UnlockAllLevelNTrain);
		Assert.Equal(GlobalVariables.iTotalLevels, PlayerPrefs.GetInt(GlobalVariables.sTotalUnlockedLevels));
		Assert.Equal("1111111111", PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString));
		Assert.False(_scene.UnlockAllLevelsButton.activeSelf);
		// The open shop hides the levels offer at once; the trains offer goes only when the shop
		// is closed and opened again.
		Assert.True(_scene.UnlockAllTrainsButton.activeSelf);
		Time.Run(5f);
		Press("Close", "Shop");
		Assert.False(_scene.UnlockAllTrainsButton.activeSelf);
	}

	[Fact]
	public void CashPackAnswerAddsItsCoins()
	{
		PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, 100);
		Enter();
		Press("UnlockAllTrain");
		Answer(eBUTTON_CALL_STATE.BuyCash6);
		Assert.Equal((100 + GlobalVariables.iCashPack6).ToString(), _scene.Coins.text);
		Assert.Equal("1000000000", PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString));
	}

	[Fact]
	public void UnlockPopUpOpensEveryThirdEntryWhileATrainIsLocked()
	{
		Enter();
		Enter();
		Assert.Equal(eMENU_STATE.TrainSelection, GlobalVariables.mMenuState);
		// The third entry with a train still locked opens the popup, and Next then leaves the
		// index at 0 until Close.
		TrainSelectionHandler h = Enter();
		Assert.Equal(eMENU_STATE.UnlockTrainsPopUp, GlobalVariables.mMenuState);
		Assert.True(h._UnlockPopUp.gameObject.activeSelf);
		Press("Next");
		Assert.Equal(0, GlobalVariables.i_CurrentTrainSelected);
		Press("Close");
		Assert.EndsWith("| TrainSelection | popup off | shop off", _scene.Screen());
		PlayerPrefs.SetString(GlobalVariables.sTrainsUnlockedString, "1111111111");
		Enter();
		Enter();
		Enter();
		// With every train unlocked, the count still reaches 3 over three entries, yet the popup
		// stays shut.
		Assert.Equal(3, PlayerPrefs.GetInt("UnlockTrainPopUpCount"));
		Assert.Equal(eMENU_STATE.TrainSelection, GlobalVariables.mMenuState);
	}

	[Fact]
	public void UnlockStringAndCountAreKeptInStep()
	{
		PlayerPrefs.SetString(GlobalVariables.sTrainsUnlockedString, "1111111111");
		TrainSelectionHandler h = Enter();
		// An all-ones string sets the count to 10 on entry, and UnlockAllTrain then asks nothing.
		Assert.Equal(10, PlayerPrefs.GetInt(GlobalVariables.sTotalTrainsUnlocked));
		Press("UnlockAllTrain");
		Assert.Equal(0, BillingAsks(8));
		PlayerPrefs.SetString(GlobalVariables.sTrainsUnlockedString, "1000000000");
		h.CheckAllTrainsUnlocked();
		Assert.Equal("1111111111", PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString));
		PlayerPrefs.DeleteAll();
		// OnUnlockTrain takes a 1-based number, so 4 sets the fourth character; the repeat adds
		// nothing, and a missing string starts with the first train unlocked.
		h.OnUnlockTrain(4);
		h.OnUnlockTrain(4);
		Assert.Equal(1, PlayerPrefs.GetInt(GlobalVariables.sTotalTrainsUnlocked));
		Assert.Equal("1001000000", PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString));
	}

	[Fact]
	public void SubscribeOpensThePageAndUnlocksTheTrainThreeSecondsLater()
	{
		GlobalVariables.i_CurrentTrainSelected = 2;
		Enter();
		_scene.Press("ShareToUnlockTrain");
		Assert.Contains("OpenURL " + GameConfigs2018.sSubscribePageURL, _output.ToString());
		// The unlock is due 3 seconds after the press: not yet at 2.9, done by 3.1.
		Time.Run(2.9f);
		Assert.Equal("1000000000", PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString));
		Time.Run(0.2f);
		Assert.Equal("1010000000", PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString));
		Assert.Contains("on: Play", _scene.Screen());
	}

	[Fact]
	public void ConnectUnlocksTrainTwoAndClosesThePopUpOnce()
	{
		Enter();
		Press("OnUnlockTraina");
		Assert.Equal("1100000000", PlayerPrefs.GetString(GlobalVariables.sTrainsUnlockedString));
		Assert.Equal(0, PlayerPrefs.GetInt(GlobalVariables.sTotalTrainsUnlocked));
		Press("SetCoinAndClose", "Next");
		Assert.StartsWith("train 2: Trans Riviera, STEAM, 1970MM, 820KW | price - | on: Play |", _scene.Screen());
		Assert.EndsWith("popup off | shop off", _scene.Screen());
		// Closing marks popupRaised DONE; a later SetCoinAndClose followed by Prev and Next still
		// leaves the popup on.
		Assert.Equal("DONE", PlayerPrefs.GetString(GlobalVariables.popupRaised));
		Press("SetCoinAndClose", "Prev", "Next");
		Assert.EndsWith("popup on | shop off", _scene.Screen());
	}

	[Fact]
	public void SetCoinAndCloseShowsCoinsAndPopUpAndReturnsToTrainSelection()
	{
		// A saved count of 2 makes this entry the third, which opens the popup.
		PlayerPrefs.SetInt("UnlockTrainPopUpCount", 2);
		Enter();
		PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, 900);
		// The label takes the coins saved after entry, the state returns to TrainSelection, and
		// the popup stays open.
		_scene.Press("SetCoinAndClose");
		Assert.Equal("900", _scene.Coins.text);
		Assert.Equal(eMENU_STATE.TrainSelection, GlobalVariables.mMenuState);
		Assert.True(_scene.Handler._UnlockPopUp.gameObject.activeSelf);
	}

	[Fact]
	public void CoinLabelFollowsTheSavedCoinsEveryFrame()
	{
		Enter();
		PlayerPrefs.SetInt(GlobalVariables.sTotalCoinsAvaliable, 4321);
		// One frame of Update is enough for the label to catch the new saved value.
		Time.Run(Time.deltaTime);
		Assert.Equal("4321", _scene.Coins.text);
	}
}
