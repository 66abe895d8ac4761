/*
 * Builds the train selection scene in code and drives it. Build loads the level, which empties
 * GameObject.All and any pending Invokes. It then makes the objects whose Awake fills the static
 * Instance and mee fields, then the trains and UI pieces, and hands them to the handler through
 * its public fields and, for private ones, through reflection. Awake runs inside AddComponent,
 * while Start and Update wait for the caller's Time.Run. Press passes a button name on as a click
 * would, and Screen reads the results back as one line.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does what Unity and the scene file would: makes the train selection scene's objects and sets
/// every field that TrainSelectionHandler reads, private [SerializeField] ones too.
/// </summary>
public class TrainSelectionScene
{
	public TrainSelectionHandler Handler;

	public TrainSelectionCamera Camera;

	public Image PlayButton, BuyButton;

	public Text TrainCost, Coins, Stars;

	public GameObject ConnectButton, UnlockAllLevelsButton, UnlockAllTrainsButton;

	/// <summary>
	/// The buttons that the screen can turn off: a turned-off one takes no click.
	/// </summary>
	private readonly Dictionary<string, Button> _buttons = new Dictionary<string, Button>();

	public static TrainSelectionScene Build()
	{
		// Must come first: it clears the previous Build's objects and Invokes, and sets
		// loadedLevelName to TrainSelection, the value the example checks after each press.
		Application.LoadLevel("TrainSelection");
		GameObject sound = new GameObject("SoundController");
		// SoundController.OnButtonClick plays the AudioSource found on its own object, so both go
		// on this one.
		sound.AddComponent<AudioSource>();
		sound.AddComponent<SoundController>();
		new GameObject("AchievementsHandler").AddComponent<AchievementsHandler>();
		GameObject external = new GameObject("ExternalInterfaceHandler");
		external.AddComponent<ExternalInterfaceHandler>();
		external.AddComponent<ExternalInterfaceIAPListener>();
		external.AddComponent<Btm_IABManager>();

		TrainSelectionScene scene = new TrainSelectionScene();
		// Any Awake of the handler runs here, before the fields below are set; they are all in
		// place by the first Time.Run, which calls Start.
		TrainSelectionHandler h = scene.Handler = new GameObject("TrainSelectionHandler").AddComponent<TrainSelectionHandler>();
		h._selectionTrainScrs = new SelectionTrainScript[GlobalVariables.iTotalTrainsAvalaiable];
		for (int i = 0; i < h._selectionTrainScrs.Length; i++)
		{
			GameObject train = new GameObject("Train" + (i + 1));
			// Set before the script is added, because its Awake copies the position into _startPos
			// at once. Trains stand 30 apart, so index 2 is at x 60.
			train.transform.position = new Vector3(i * 30f, 0f, 0f);
			SelectionTrainScript trainScr = h._selectionTrainScrs[i] = train.AddComponent<SelectionTrainScript>();
			trainScr.mf_AngleForTrain = i * 36f;
			trainScr.TrainFrontViewCameraPos = new GameObject("FrontView" + (i + 1)).transform;
			// The front view shares its train's x, so a camera moved there sits at x = 30 * index
			// and y 3, the values the tests read back.
			trainScr.TrainFrontViewCameraPos.position = new Vector3(i * 30f, 3f, -12f);
			trainScr.TrainEngineTarget = new GameObject("Engine" + (i + 1)).transform;
			trainScr.TrainEngineTarget.position = new Vector3(i * 30f, 1f, 4f);
		}
		h._cameraScr = scene.Camera = new GameObject("Main Camera").AddComponent<TrainSelectionCamera>();
		h._cameraScr._fadeImage = NewImage("Fade");
		h._cameraScr._fadeImage.enabled = false;
		h._centerPos = new GameObject("CenterPos").transform;
		h._CenterRotatingBase = new GameObject("CenterRotatingBase").transform;
		// Added disabled, so Time.Run calls neither its Start nor its Update until something
		// enables it.
		h._CenterRotatingBase.gameObject.AddComponent<CenterBaseRotation>().enabled = false;

		h._trainselectionpage = new GameObject("TrainSelectionPage");
		h._TrainSelectionUI = h._trainselectionpage.AddComponent<ButtonAnims>();
		h._Shoppage = new GameObject("ShopCanvas");
		h._ShopPage = h._Shoppage.AddComponent<ButtonAnims>();
		ButtonVisibilityForShopAndChangeText shop = h._Shoppage.AddComponent<ButtonVisibilityForShopAndChangeText>();
		shop._unlockAllLevelsButton = scene.UnlockAllLevelsButton = new GameObject("UnlockAllLevels");
		shop._unlockAllTrainsButton = scene.UnlockAllTrainsButton = new GameObject("UnlockAllTrains");
		h._UnlockPopUp = new GameObject("UnlockPopUp").AddComponent<ButtonAnims>();
		// Inactive objects get no Start or Update from Time.Run and are skipped by Find, and
		// Screen shows popup off until this is activated.
		h._UnlockPopUp.gameObject.SetActive(false);

		// NewButton also records a Button under this name, so Press drops clicks while that button
		// is not interactable.
		h._NextButton = scene.NewButton("Next");
		h._PrevButton = scene.NewButton("Prev");
		Set(h, "_gPlayButton", scene.PlayButton = scene.NewButton("Play"));
		Set(h, "_gBuyButton", scene.BuyButton = scene.NewButton("Buy"));
		Set(h, "_gUnlockAllTrainButton", scene.NewButton("UnlockAllTrain"));
		Set(h, "_gPriceTag", NewImage("PriceTag"));
		Set(h, "_gBuyText", NewText("BuyText"));
		Set(h, "_tTrainCost", scene.TrainCost = NewText("TrainCost"));
		Set(h, "_tAvaliableCoinCount", scene.Coins = NewText("Coins"));
		Set(h, "_tAvaliableStarCount", scene.Stars = NewText("Stars"));
		Set(h, "_AllTrainsText", NewText("AllTrains"));
		// Adding the RectTransform replaces the object's plain Transform, so contentViewer and the
		// private _scrollContent lead to one position, whose local x Screen prints for the open
		// shop.
		Set(h, "_scrollContent", (h.contentViewer = new GameObject("Content")).AddComponent<RectTransform>());
		h._fconnect_btn = scene.ConnectButton = new GameObject("Connect");
		h.freeCash_btn = new GameObject("FreeCash");
		h.prev_btn = new GameObject("PrevStore");
		h.Next_btn = new GameObject("NextStore");
		h.FreeCashText = NewText("FreeCashText");
		h.Train_name_txt = NewText("TrainName");
		h.Train_pType_txt = NewText("PowerType");
		h.Train_Guage_txt = NewText("Gauge");
		h.Train_pOut_txt = NewText("Output");
		h.sharePop_txt = NewText("SharePopUp");
		return scene;
	}

	private static void Set(TrainSelectionHandler handler, string field, object value)
	{
		typeof(TrainSelectionHandler).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(handler, value);
	}

	private static Image NewImage(string name)
	{
		return new GameObject(name).AddComponent<Image>();
	}

	private static Text NewText(string name)
	{
		return new GameObject(name).AddComponent<Text>();
	}

	private Image NewButton(string name)
	{
		Image image = NewImage(name);
		_buttons[name] = image.gameObject.AddComponent<Button>();
		return image;
	}

	/// <summary>
	/// A button press, as the scene's buttons send it: three call a method of the screen, the others
	/// go to OnButtonClick with their name, unless the screen has turned that button off.
	/// </summary>
	public void Press(string button)
	{
		if (button == "ShareToUnlockTrain")
		{
			Handler.ShareToUnlockTrain();
		}
		else if (button == "OnUnlockTraina")
		{
			Handler.OnUnlockTraina();
		}
		else if (button == "SetCoinAndClose")
		{
			Handler.SetCoinAndClose();
		}
		else if (!_buttons.ContainsKey(button) || _buttons[button].interactable)
		{
			Handler.OnButtonClick(button);
		}
	}

	/// <summary>
	/// One line of what the screen shows.
	/// </summary>
	public string Screen()
	{
		TrainSelectionHandler h = Handler;
		string on = (PlayButton.enabled ? " Play" : string.Empty) + (BuyButton.enabled ? " Buy" : string.Empty) + (ConnectButton.activeSelf ? " connect" : string.Empty);
		// The 0-based index gets 1 added, so index 2 shows as train 3; an empty cost shows as '-'.
		return "train " + (GlobalVariables.i_CurrentTrainSelected + 1) + ": " + h.Train_name_txt.text + ", " + h.Train_pType_txt.text + ", " + h.Train_Guage_txt.text + ", " + h.Train_pOut_txt.text
			+ " | price " + (TrainCost.text == string.Empty ? "-" : TrainCost.text) + " | on:" + on
			+ " | coins " + Coins.text + " | stars " + Stars.text
			+ " | " + GlobalVariables.mMenuState + " | popup " + (h._UnlockPopUp.gameObject.activeSelf ? "on" : "off")
			+ " | shop " + (h._Shoppage.activeSelf ? "on at x " + h.contentViewer.transform.localPosition.x : "off");
	}
}
