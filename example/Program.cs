// The start: no Unity runs here, so this plays the engine's part. It builds the one scene, sets the public fields
// as the editor would, calls Start, then runs one frame for each line of standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Program {
	/// <summary>
	/// Every object the host drives, in creation order; Start, Update and OnGUI reach them in this
	/// order.
	/// </summary>
	static readonly List<GameObject> objects = new List<GameObject>();
	static readonly List<MenuProcess> buttons = new List<MenuProcess>();

	/// <summary>
	/// Registers the object with the host loop. Passing false hides it from the start without an
	/// OnEnable, since SetActive sends that only on a change from hidden to shown.
	/// </summary>
	static GameObject Make(string name, bool active = true) {
		GameObject o = new GameObject(name);
		o.SetActive(active);
		objects.Add(o);
		return o;
	}

	static Texture2D Blank(string name) { return new Texture2D { name = name }; }

	/// <summary>
	/// The name is what a click line matches, and parent is the panel that must be shown for the
	/// press to count; one name may sit on several panels, as EndGame does.
	/// </summary>
	static void Button(string name, GameObject parent, GameObject loader) {
		MenuProcess button = Make(name).AddComponent<MenuProcess>();
		button.parent = parent;
		button.loader = loader;
		buttons.Add(button);
	}

	static void Meter(GameObject o) {
		CoinMeter meter = o.AddComponent<CoinMeter>();
		meter.coin_bg = Blank("coin_bg");
		meter.coin_sign = Blank("coin_sign");
		meter.top_bar = Blank("top_bar");
		meter.coin_text_style = new GUIStyle();
	}

	static void Main() {
		// The screen is 800 x 480 and every frame lasts 1/30 s, so each input line advances time
		// by a thirtieth of a second.
		Screen.width = 800;
		Screen.height = 480;
		Time.unscaledDeltaTime = 1 / 30f;

		GameObject menu = Make("MainMenu");
		Meter(menu);
		GameObject loader = Make("Loader", false);
		// The loader's LoadNextLevel reports into the slider on the same object.
		loader.AddComponent<LoadNextLevel>().progress = loader.AddComponent<UISlider>();
		Button("Play", menu, loader);
		Button("Shop", menu, loader);
		Button("OtherGames", menu, loader);
		Make("Ads").AddComponent<LeadBolt>();

		GameObject hud = Make("HUD");
		CarHandler wheel = hud.AddComponent<CarHandler>();
		wheel.handleImage = Blank("handle");
		wheel.car = new GameObject("Car");
		Meter(hud);
		CustomerManager customers = hud.AddComponent<CustomerManager>();
		customers.text_style = new GUIStyle();
		customers.happy_customer = Blank("happy_customer");
		customers.angry_customer = Blank("angry_customer");
		customers.review_star_bg = Blank("review_star_bg");
		customers.review_star = Blank("review_star");

		GameObject gameOver = Make("GameOver", false);
		GameObject pause = Make("Pause", false);
		Button("Retry", gameOver, loader);
		Button("EndGame", gameOver, loader);
		Button("Resume", pause, loader);
		Button("EndGame", pause, loader);
		DlgManager dialogs = Make("Dialogs").AddComponent<DlgManager>();
		dialogs.main_menu = menu;
		dialogs.dlg_game_over = gameOver;
		dialogs.dlg_game_pause = pause;

		GameObject message = Make("Message");
		MessageAction action = message.AddComponent<MessageAction>();
		action.message_box = message.AddComponent<UILabel>();
		action.message_effect = message.AddComponent<UITweener>();

		// Start goes to every object, shown or hidden, before the first frame.
		foreach (GameObject o in objects) o.SendMessage("Start");

		int frame = 0;
		string line;
		while ((line = Console.ReadLine()) != null) {
			// A line acts only with two or more words, such as "key Escape", "touch 150 100" or
			// "click Play"; a shorter line runs a frame with no input. An unknown key name makes
			// Enum.Parse throw, which ends the run.
			string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string verb = word.Length > 1 ? word[0] : "";
			Input.keyDown = verb == "key" ? Enum.Parse<KeyCode>(word[1]) : KeyCode.None;
			// Touches are cleared each frame, so the finger stays down only on touch lines, and
			// any other line lifts it.
			Input.touches = new Touch[0];
			if (verb == "touch") {
				Input.mousePosition = new Vector3(float.Parse(word[1]), float.Parse(word[2]));
				Input.touches = new[] { new Touch { position = Input.mousePosition } };
			}
			if (verb == "click") {
				// Only a button on a shown panel can be pressed.
				foreach (MenuProcess button in buttons) {
					// The two EndGame buttons share a name, and the parent check lets only the one
					// on the shown panel react.
					if (button.gameObject.name == word[1] && button.parent.activeSelf) button.gameObject.SendMessage("OnClick");
				}
			}
			// Each pass snapshots the shown objects first. An object shown during Update misses
			// Update this frame, but the second pass queries again, so it still gets OnGUI.
			foreach (GameObject o in objects.Where(o => o.activeSelf).ToArray()) o.SendMessage("Update");
			foreach (GameObject o in objects.Where(o => o.activeSelf).ToArray()) o.SendMessage("OnGUI");
			string shown = string.Join(" ", new[] { menu, loader, gameOver, pause }.Where(o => o.activeSelf).Select(o => o.name));
			// The counter is raised before printing, so the first line is frame 1.
			Console.WriteLine("frame {0}: status {1}, timeScale {2}, steer {3:0.##}, shown: {4}", ++frame, GameShareData.game_status, Time.timeScale, GameShareData.steerValue, shown);
		}
	}
}
