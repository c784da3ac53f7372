/*
 * Plays the engine's part for the game in src/: builds each scene's objects when a level
 * loads, runs frames and takes commands typed on stdin, one a line:
 *   tap NAME[#k]   press then release over the k-th active object of that name (from 0)
 *   key escape     one frame with Escape pressed
 *   wait SECONDS   frames for that much game time
 *   show           the loaded scene, then each active object: name, text, sprite, colour
 * A screen that has just opened gets one frame to start before the next command. It holds no
 * game logic.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program {
	// Each scene's script, by the indices of Settings.
	static readonly Type[] Screens = { typeof(HomeController), typeof(GameController), typeof(ChooseLevelController), typeof(TutorialController), typeof(VictoryController) };
	// Objects that a scene opens with hidden: dialogs, layers and what the scripts show later.
	static readonly string[] Hidden = { "menuLayer", "unlockDialog", "freeCoinDialog", "thanksLayer", "quitDialog", "rateLayer", "freeCoinMessageText", "clearedPackText", "star", "dot", "finishStar" };
	static readonly string[][] HiddenInScene = { new string[0], new string[0], new string[0], new[] { "prevBt" }, new[] { "packText" } };
	static int scene;
	static int spot;
	static bool fresh;

	static void Main() {
		PlayerLoop.sceneBuilder = Build;
		PlayerLoop.LoadScene(0);
		while (true) {
			// A screen that has just opened gets one frame to start before the next command.
			while (fresh && !PlayerLoop.quit) {
				fresh = false;
				PlayerLoop.RunFrame();
			}
			string line = PlayerLoop.quit ? null : Console.ReadLine();
			if (line == null) {
				break;
			}
			string[] words = line.Trim().Split(' ');
			if (words[0] == "tap" && words.Length == 2) {
				Tap(words[1]);
			} else if (line.Trim() == "key escape") {
				Input.keyDown = KeyCode.Escape;
				PlayerLoop.RunFrame();
			} else if (words[0] == "wait" && words.Length == 2) {
				int frames = (int) Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / PlayerLoop.step);
				for (int i = 0; i < frames && !PlayerLoop.quit; i++) {
					PlayerLoop.RunFrame();
				}
			} else if (words[0] == "show") {
				Show();
			} else if (words[0] != "") {
				Console.WriteLine("unknown command: " + line);
			}
		}
	}

	static void Tap(string target) {
		string[] parts = target.Split('#');
		int k = parts.Length > 1 ? int.Parse(parts[1]) : 0;
		GameObject go = PlayerLoop.objects.Where(g => g.name == parts[0] && g.activeInHierarchy).ElementAtOrDefault(k);
		if (go == null) {
			Console.WriteLine("no active object " + target);
			return;
		}
		Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
		Input.mouseDown = true;
		PlayerLoop.RunFrame();
		Input.mouseUp = true;
		PlayerLoop.RunFrame();
	}

	static void Show() {
		Console.WriteLine("scene " + Application.loadedLevel);
		foreach (GameObject g in PlayerLoop.objects.Where(g => g.activeInHierarchy)) {
			string line = g.name;
			TextMesh text = g.GetComponent<TextMesh>();
			if (text != null && !string.IsNullOrEmpty(text.text)) {
				line += " \"" + text.text.Replace("\n", "\\n") + "\"";
			}
			SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
			if (sr != null) {
				line += " " + (sr.sprite == null ? "-" : sr.sprite.name) + " " + sr.color;
			}
			Console.WriteLine(line);
		}
	}

	static void Build(int level) {
		fresh = true;
		scene = level;
		spot = 0;
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		GameObject screen = new GameObject(Screens[level].Name);
		MonoBehaviour script = (MonoBehaviour) screen.AddComponent(Screens[level]);
		for (int i = 0; i < 3; i++) {
			screen.AddComponent<AudioSource>();
		}
		GameObject fader = new GameObject("SceneFadeInOut");
		fader.AddComponent<GUITexture>().color = Color.black;
		fader.AddComponent<SceneFadeInOut>().fadeSpeed = 1.5f;
		if (level == Settings.HOME_SCENE) {
			GameObject music = new GameObject("MusicSingleton");
			music.AddComponent<MusicSingleton>();
			music.AddComponent<AudioSource>();
		}
		Fill(script, null);
	}

	// Fills a script's public fields by their types and names.
	static void Fill(MonoBehaviour script, Transform parent) {
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
			if (f.Name.EndsWith("Prefab")) {
				f.SetValue(script, Prefab(f.Name));
			} else if (f.FieldType == typeof(GameObject)) {
				f.SetValue(script, Make(f.Name, parent));
			} else if (f.FieldType == typeof(GameObject[])) {
				int count = f.Name == "circles" ? 4 : 16;
				f.SetValue(script, Enumerable.Range(0, count).Select(k => Make(f.Name + "[" + k + "]", parent)).ToArray());
			} else if (f.FieldType == typeof(Sprite)) {
				f.SetValue(script, new Sprite(f.Name));
			} else if (f.FieldType == typeof(TextAsset)) {
				// boardTxt reads Data/boards.json, bundleTxt Data/bundle.json.
				string data = f.Name == "boardTxt" ? "boards" : f.Name.Replace("Txt", "");
				string file = Path.Combine(AppContext.BaseDirectory, "Data", data + ".json");
				f.SetValue(script, new TextAsset(File.ReadAllText(file)));
			}
		}
	}

	// An object with a blank sprite and a text; one at the top level also takes taps, at a spot of
	// its own away from the middle of the screen and from every other.
	static GameObject Make(string name, Transform parent) {
		GameObject go = new GameObject(name);
		go.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
		go.AddComponent<TextMesh>();
		if (parent == null) {
			go.AddComponent<BoxCollider2D>();
			spot++;
			go.transform.position = new Vector3(10 + 2 * spot, 10 + 2 * spot, 0);
		} else {
			go.transform.parent = parent;
		}
		go.SetActive(!Hidden.Contains(name) && !HiddenInScene[scene].Contains(name));
		if (name.StartsWith("packButtons")) {
			go.tag = "PackBt";
		}
		return go;
	}

	static GameObject Prefab(string name) {
		GameObject go = Make(name, null);
		if (name == "tilePrefab") {
			go.tag = "Tile";
			Fill(go.AddComponent<TileController>(), go.transform);
		} else if (name == "levelButtonPrefab") {
			Fill(go.AddComponent<LevelButtonController>(), go.transform);
		}
		PlayerLoop.MakePrefab(go);
		return go;
	}
}
