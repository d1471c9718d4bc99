/*
 * Unit tests that drive each game script by hand, sending Start, Update, OnGUI and OnClick through
 * SendMessage as the engine would. They check the shared static state, PlayerPrefs and the lines
 * that drawing, loading and the Android bridge print. GameTest resets the static state and
 * captures console output before every test, and per-class helpers build a component with its
 * textures and styles set as the editor would. The numbers in the asserts follow from the fixed
 * 800 x 480 screen and each class's frame length.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts share static state, as in the engine, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from the same engine and game state; output holds what the stand-ins wrote.
public abstract class GameTest {
	protected readonly StringWriter output = new StringWriter();

	protected GameTest() {
		// A subclass's field initializers run before this body, so anything they printed would
		// miss output; subclass constructor bodies run after it and are captured.
		Console.SetOut(output);
		Screen.width = 800;
		Screen.height = 480;
		Time.timeScale = 1;
		// Time runs at normal speed with 0.1 s frames unless a test class sets its own frame
		// length.
		Time.unscaledDeltaTime = 0.1f;
		Input.touches = new Touch[0];
		Input.keyDown = KeyCode.None;
		// Each test begins mid-round: status 1, wheel steering rather than tilt, no pending
		// message, and no coins or fuel stored.
		GameShareData.game_status = 1;
		GameShareData.tilt_handle = false;
		GameShareData.message = string.Empty;
		// PlayerPrefs is static and lives across tests, so these two keys are zeroed here;
		// happy_num and angry_num are not, and tests that read them set them first.
		PlayerPrefs.SetFloat("total_coins", 0);
		PlayerPrefs.SetFloat("fuel_amount", 0);
	}

	/// <summary>
	/// The new object belongs to no host loop, so the test sends every message itself.
	/// </summary>
	protected static T Make<T>(string name) where T : MonoBehaviour, new() { return new GameObject(name).AddComponent<T>(); }

	protected static Texture2D Blank(string name) { return new Texture2D { name = name }; }

	protected static void Send(MonoBehaviour component, string message) { component.gameObject.SendMessage(message); }

	protected static MenuProcess Button(string name, GameObject parent, GameObject loader) {
		MenuProcess button = Make<MenuProcess>(name);
		button.parent = parent;
		button.loader = loader;
		return button;
	}
}

/// <summary>
/// The wheel's tests, where clockwise turning steers to the positive side.
/// </summary>
public class WheelTests : GameTest {
	// The wheel is 200 px at the bottom-left of an 800 x 480 screen: its centre is at (100, 100) from the bottom-left.
	readonly CarHandler wheel = Make<CarHandler>("HUD");

	public WheelTests() {
		wheel.handleImage = Blank("handle");
		// Each test starts after one OnGUI, as after a frame that has drawn the wheel once.
		Send(wheel, "OnGUI");
	}

	/// <summary>
	/// Takes x, y pairs in bottom-left coordinates and runs one Update per pair with a single touch
	/// there; the last touch stays in Input.touches afterwards, so the finger is left down.
	/// </summary>
	void Drag(params float[] points) {
		for (int i = 0; i < points.Length; i += 2) {
			Input.mousePosition = new Vector3(points[i], points[i + 1]);
			Input.touches = new[] { new Touch { position = Input.mousePosition } };
			Send(wheel, "Update");
		}
	}

	[Fact]
	public void QuarterTurnClockwiseSteersThreeQuartersRightAndTurnsTheWheel() {
		// From (150, 100) to (100, 50) the finger moves from 0° to -90° about the centre, a 90°
		// clockwise turn, and 90 / 120 = 0.75 of full lock. The handle is drawn 480 - 200 = 280 px
		// from the top, turned 90°.
		Drag(150, 100, 100, 50);
		Assert.Equal(0.75f, GameShareData.steerValue, 3);
		Send(wheel, "OnGUI");
		Assert.Contains("DrawTexture handle at (0, 280, 200, 200) turned 90", output.ToString());
	}

	[Fact]
	public void TurningPast120DegreesStaysAtFullLock() {
		// The last move runs from -90° to 180°, 90° more clockwise, 180° in all; that is 1.5 of
		// lock and is held at 1.
		Drag(150, 100, 100, 50, 50, 100);
		Assert.Equal(1f, GameShareData.steerValue);
	}

	[Fact]
	public void DragAcrossTheHalfTurnLineTurnsByTheSmallAngle() {
		// (50, 110) and (50, 90) lie at about 168.7° and -168.7°. The raw difference is -337.4°,
		// but the move is the short 22.6° the other way, so steer is about -22.6 / 120 = -0.19.
		Drag(50, 110, 50, 90);
		Assert.InRange(GameShareData.steerValue, -0.2f, -0.15f);
	}

	[Fact]
	public void FingerOutsideTheWheelOrNearItsCentreTurnsNothing() {
		// (300, 50) lies outside the 200 px wheel, so the move does not steer.
		Drag(150, 100, 300, 50);
		Assert.Equal(0f, GameShareData.steerValue);
		// The drag starts and ends 5 px from the centre, and it is expected to steer nothing even
		// though its middle point is 50 px out.
		Drag(105, 100, 100, 50, 95, 100);
		Assert.Equal(0f, GameShareData.steerValue);
	}

	[Fact]
	public void LetGoTheWheelSpringsBackAt360DegreesASecondAndSnapsToCentre() {
		Drag(150, 100, 100, 50);
		// Clearing touches lifts the finger that Drag left down. At 360°/s and 0.1 s a frame the
		// wheel returns 36° a frame: 90 - 36 = 54° and 54 / 120 = 0.45. Then comes 18°, and the
		// next step would pass the centre, so it stops at 0.
		Input.touches = new Touch[0];
		Send(wheel, "Update");
		Assert.Equal(0.45f, GameShareData.steerValue, 3);
		Send(wheel, "Update");
		Send(wheel, "Update");
		Assert.Equal(0f, GameShareData.steerValue);
	}

	[Fact]
	public void NoWheelIsDrawnWithTiltSteeringOrTimeFrozen() {
		// Drops what the constructor's OnGUI drew, so only these two calls are checked.
		output.GetStringBuilder().Clear();
		GameShareData.tilt_handle = true;
		Send(wheel, "OnGUI");
		GameShareData.tilt_handle = false;
		Time.timeScale = 0;
		Send(wheel, "OnGUI");
		Assert.DoesNotContain("handle", output.ToString());
	}
}

public class CoinMeterTests : GameTest {
	/// <summary>
	/// The object's name matters: on MainMenu the meter freezes time, while on HUD time stays at 1.
	/// </summary>
	CoinMeter Meter(string name) {
		CoinMeter meter = Make<CoinMeter>(name);
		meter.coin_bg = Blank("coin_bg");
		meter.coin_sign = Blank("coin_sign");
		meter.top_bar = Blank("top_bar");
		meter.coin_text_style = new GUIStyle();
		Send(meter, "Start");
		Send(meter, "OnGUI");
		return meter;
	}

	[Fact]
	public void RisingTotalClosesATenthAGuiCallWithAGreenPopup() {
		CoinMeter meter = Meter("HUD");
		// The total jumps from 0 to 100 after the first render. Each OnGUI closes a tenth of the
		// gap, 0 + 100 / 10 = 10 and then 10 + 90 / 10 = 19, while the popup shows the whole
		// change, signed, in green.
		PlayerPrefs.SetFloat("total_coins", 100);
		Send(meter, "OnGUI");
		Assert.Contains("Label \"10\"", output.ToString());
		Assert.Contains("Label \"+100\" at (32, 3.2, 51.2, 38.4) turned 0 size 16 colour (0, 255, 0, 255)", output.ToString());
		Send(meter, "OnGUI");
		Assert.Contains("Label \"19\"", output.ToString());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void FallingTotalShowsARedMinus() {
		// Stored before Start, so the meter begins at 100; the fall to 50 shows -50 in red at the
		// popup's place.
		PlayerPrefs.SetFloat("total_coins", 100);
		CoinMeter meter = Meter("HUD");
		PlayerPrefs.SetFloat("total_coins", 50);
		Send(meter, "OnGUI");
		Assert.Contains("Label \"-50\" at (32, 3.2, 51.2, 38.4) turned 0 size 16 colour (255, 0, 0, 255)", output.ToString());
	}

	[Fact]
	public void MainMenuFreezesTimeOnFirstRenderAndDrawsTheTopBarOnlyWhileFrozen() {
		CoinMeter meter = Meter("MainMenu");
		// Meter already ran Start and one OnGUI, so time is frozen before this test acts.
		Assert.Equal(0f, Time.timeScale);
		Send(meter, "OnGUI");
		Assert.Contains("top_bar", output.ToString());
		// Unfreezing time by hand is enough to hide the top bar on the next call.
		Time.timeScale = 1;
		output.GetStringBuilder().Clear();
		Send(meter, "OnGUI");
		Assert.DoesNotContain("top_bar", output.ToString());
	}
}

public class CustomerTests : GameTest {
	/// <summary>
	/// Stores the counts before Start, renders once and returns everything printed.
	/// </summary>
	string Rate(int happy, int angry) {
		PlayerPrefs.SetInt("happy_num", happy);
		PlayerPrefs.SetInt("angry_num", angry);
		CustomerManager customers = Make<CustomerManager>("HUD");
		customers.text_style = new GUIStyle();
		customers.happy_customer = Blank("happy_customer");
		customers.angry_customer = Blank("angry_customer");
		customers.review_star_bg = Blank("review_star_bg");
		customers.review_star = Blank("review_star");
		Send(customers, "Start");
		Send(customers, "OnGUI");
		return output.ToString();
	}

	[Fact]
	public void MostlyHappyCustomersShowTheHappyFaceAndStarsCutToTheirShare() {
		// 3 happy out of 4 is a share of 0.75. The star strip sits at x 670 on its 104 px
		// background and is 104 × 0.75 = 78 px wide, with the uv width cut to 0.75 to match, so
		// the stars are cropped rather than squeezed.
		string drawn = Rate(3, 1);
		Assert.Contains("DrawTexture happy_customer", drawn);
		Assert.Contains("DrawTexture review_star_bg at (670, 0, 104, 26)", drawn);
		Assert.Contains("DrawTexture review_star at (670, 0, 78, 26) turned 0 uv (0, 0, 0.75, 1)", drawn);
	}

	[Fact]
	public void HalfHappyCustomersShowTheAngryFace() {
		// A 1 : 1 split is not mostly happy, so the angry face shows.
		Assert.Contains("DrawTexture angry_customer", Rate(1, 1));
	}
}

public class DialogTests : GameTest {
	readonly GameObject gameOver = new GameObject("GameOver");
	readonly GameObject pause = new GameObject("Pause");
	readonly DlgManager dialogs = Make<DlgManager>("Dialogs");

	public DialogTests() {
		gameOver.SetActive(false);
		pause.SetActive(false);
		dialogs.dlg_game_over = gameOver;
		dialogs.dlg_game_pause = pause;
		// Frames last a whole second, so each render below adds one second to any timer the
		// dialogs keep.
		Time.unscaledDeltaTime = 1;
	}

	[Fact]
	public void EscapePausesAndResumeRunsAgain() {
		Input.keyDown = KeyCode.Escape;
		Send(dialogs, "OnGUI");
		Assert.True(pause.activeSelf);
		Assert.Equal(4, GameShareData.game_status);
		Assert.Equal(0f, Time.timeScale);
		// Shows the game-over panel as well, to check that resuming hides it too.
		gameOver.SetActive(true);
		Input.keyDown = KeyCode.None;
		// The pause panel is shown, so its Resume button may act; the checks follow the next
		// render of the dialogs.
		Send(Button("Resume", pause, null), "OnClick");
		Send(dialogs, "OnGUI");
		Assert.False(pause.activeSelf);
		Assert.False(gameOver.activeSelf);
		Assert.Equal(1, GameShareData.game_status);
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// Puts the game in status 3 with the given stock and renders the dialogs once per second.
	/// </summary>
	void CustomerScoreAtBottom(float coins, float fuel, int seconds) {
		PlayerPrefs.SetFloat("total_coins", coins);
		PlayerPrefs.SetFloat("fuel_amount", fuel);
		GameShareData.game_status = 3;
		for (int i = 0; i < seconds; i++) Send(dialogs, "OnGUI");
	}

	[Fact]
	public void NoCoinsNorFuelEndTheGameOnceTheCounterPassesThreeSeconds() {
		// Four one-second renders are not enough; the fifth shows game over, freezes time and
		// requests both ads.
		CustomerScoreAtBottom(0, 0, 4);
		Assert.False(gameOver.activeSelf);
		Send(dialogs, "OnGUI");
		Assert.True(gameOver.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("AndroidJava com.unity.wrapper.LeadBoltUnity.loadAd(YOUR_LEADBOLT_AD_ID)", output.ToString());
		Assert.Contains("AndroidJava com.unity.wrapper.LeadBoltUnity.loadAudioAd(YOUR_LEADBOLT_AUDIO_AD_ID)", output.ToString());
	}

	[Fact]
	public void CoinsBelowZeroEndTheGame() {
		// Negative coins end the round even with fuel left.
		CustomerScoreAtBottom(-1, 100, 5);
		Assert.True(gameOver.activeSelf);
	}

	[Fact]
	public void CoinsLeftWithoutFuelPlayOn() {
		// With coins but no fuel, the round goes on and the status returns from 3 to 1.
		CustomerScoreAtBottom(10, 0, 5);
		Assert.False(gameOver.activeSelf);
		Assert.Equal(1, GameShareData.game_status);
	}

	[Fact]
	public void RetryStartsTheRoundAgain() {
		// One live count and one stored count are set, to show that Retry clears both kinds.
		GameShareData.happy_customer = 3;
		PlayerPrefs.SetInt("angry_num", 2);
		CustomerScoreAtBottom(0, 0, 5);
		Send(Button("Retry", gameOver, null), "OnClick");
		Assert.False(gameOver.activeSelf);
		Assert.Equal(1, GameShareData.game_status);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(100f, PlayerPrefs.GetFloat("total_coins"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("fuel_amount"));
		Assert.Equal(0, GameShareData.happy_customer);
		Assert.Equal(0, PlayerPrefs.GetInt("angry_num"));
	}
}

public class MenuTests : GameTest {
	readonly GameObject menu = new GameObject("MainMenu");
	readonly UISlider slider = Make<UISlider>("Loader");

	public MenuTests() {
		// The loader starts hidden, and its LoadNextLevel reports into this slider.
		slider.gameObject.SetActive(false);
		slider.gameObject.AddComponent<LoadNextLevel>().progress = slider;
	}

	[Fact]
	public void StartRequestsBothAds() {
		Send(Make<LeadBolt>("Ads"), "Start");
		Assert.Contains("AndroidJava com.unity.wrapper.LeadBoltUnity.loadAd(YOUR_AD_ZONE_ID)", output.ToString());
		Assert.Contains("AndroidJava com.unity.wrapper.LeadBoltUnity.loadAudioAd(YOUR_AUDIO_AD_ZONE_ID)", output.ToString());
	}

	[Fact]
	public void FirstPlayGivesCoinsAndFuelAndLoadsTheGame() {
		// This is the state on leaving the menu: time frozen, status 2. With no coins stored, Play
		// grants 100 coins and 100 fuel.
		Time.timeScale = 0;
		GameShareData.game_status = 2;
		Send(Button("Play", menu, slider.gameObject), "OnClick");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(menu.activeSelf);
		Assert.True(slider.gameObject.activeSelf);
		Assert.Equal(100f, PlayerPrefs.GetFloat("total_coins"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("fuel_amount"));
		Assert.Equal(1, GameShareData.game_status);
		Assert.Contains("LoadLevelAsync 1", output.ToString());
		// The engine's load reports a progress of 1 at once, so one OnGUI brings the slider to 1.
		Send(slider, "OnGUI");
		Assert.Equal(1f, slider.value);
	}

	[Fact]
	public void PlayKeepsStoredCoins() {
		// With 50 coins stored, Play leaves the coins and the unset fuel as they were.
		PlayerPrefs.SetFloat("total_coins", 50);
		Send(Button("Play", menu, slider.gameObject), "OnClick");
		Assert.Equal(50f, PlayerPrefs.GetFloat("total_coins"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("fuel_amount"));
	}

	[Fact]
	public void ShopFreezesTimeAndShowsTheLoader() {
		Send(Button("Shop", menu, slider.gameObject), "OnClick");
		Assert.Equal(0f, Time.timeScale);
		Assert.False(menu.activeSelf);
		Assert.True(slider.gameObject.activeSelf);
		Assert.Equal(5, GameShareData.game_status);
	}

	[Fact]
	public void EndGameGoesBackToTheMenuScene() {
		Send(Button("EndGame", menu, slider.gameObject), "OnClick");
		Assert.Contains("LoadLevel 0", output.ToString());
		Assert.Equal(2, GameShareData.game_status);
		Assert.Equal(0f, Time.timeScale);
	}

	[Fact]
	public void OtherGamesOpensTheStudiosPage() {
		Send(Button("OtherGames", menu, slider.gameObject), "OnClick");
		Assert.Contains("OpenURL http://mobile.gamestudio.example", output.ToString());
	}
}

public class MessageTests : GameTest {
	readonly MessageAction action = Make<MessageAction>("Message");

	public MessageTests() {
		action.message_box = action.gameObject.AddComponent<UILabel>();
		action.message_effect = action.gameObject.AddComponent<UITweener>();
		action.message_box.text = "old";
		// With half-second frames, the one-second tween moves 0.5 each frame.
		Time.unscaledDeltaTime = 0.5f;
	}

	[Fact]
	public void MessageShowsOnceWithItsTweenThenClears() {
		GameShareData.message = "Fare paid";
		// One OnGUI copies the message to the label and clears it, so it shows only once.
		Send(action, "OnGUI");
		Assert.Equal("Fare paid", action.message_box.text);
		Assert.Equal(string.Empty, GameShareData.message);
		Send(action, "Update");
		Assert.Equal(0.5f, action.message_effect.tweenFactor);
	}

	[Fact]
	public void FinishedTweenPlaysBack() {
		GameShareData.message = "Fare paid";
		Send(action, "OnGUI");
		// The three frames take the tween to 0.5, then to 1, where it finishes and plays back,
		// then to 0.5 again.
		for (int i = 0; i < 3; i++) Send(action, "Update");
		Assert.Equal(0.5f, action.message_effect.tweenFactor);
	}

	[Fact]
	public void EmptyMessageLeavesTheLabelAlone() {
		// An empty message leaves both the label text and the tween untouched.
		Send(action, "OnGUI");
		Send(action, "Update");
		Assert.Equal("old", action.message_box.text);
		Assert.Equal(0f, action.message_effect.tweenFactor);
	}
}
