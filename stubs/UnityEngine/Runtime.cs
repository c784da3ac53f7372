/*
 * Stand-in for the Unity engine's player loop and runtime services (Unity 4 names): frames,
 * coroutines, scene loading, input, 2D raycasts, time, logging, PlayerPrefs and Application.
 * PlayerLoop is the stand-in's own door for the host program: it registers the scene builder,
 * feeds input and runs frames, since no engine is here to do it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine {
	public static class PlayerLoop {
		/// <summary>Game time a frame takes.</summary>
		public static float step = 0.02f;
		/// <summary>Makes the objects of a scene and sets their fields; the host registers it.</summary>
		public static Action<int> sceneBuilder;
		/// <summary>The scene's live objects in creation order; prefabs are kept out.</summary>
		public static List<GameObject> objects = new List<GameObject>();
		public static bool quit;
		internal static int pendingLevel = -1;
		static int frame;
		static List<Coroutine> coroutines = new List<Coroutine>();
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		/// <summary>Keeps an object and its children out of the scene: no frames, no hits.</summary>
		public static void MakePrefab(GameObject go) {
			foreach (GameObject g in go.Tree()) {
				objects.Remove(g);
			}
		}

		/// <summary>
		/// Destroys the scene's objects but those kept by DontDestroyOnLoad, builds the new
		/// scene, then runs Awake on each of its scripts.
		/// </summary>
		public static void LoadScene(int level) {
			foreach (GameObject g in objects.Where(g => !Root(g).kept).ToList()) {
				Remove(g);
			}
			Application.loadedLevel = level;
			int first = objects.Count;
			if (sceneBuilder != null) {
				sceneBuilder(level);
			}
			Awake(objects.Skip(first).ToList());
		}

		/// <summary>
		/// One frame: Start once before a script's first Update, Update on every enabled script
		/// of an active object, then the coroutines; a level asked for loads at the end.
		/// </summary>
		public static void RunFrame() {
			frame++;
			Time.deltaTime = step;
			Time.time += step;
			List<GameObject> live = objects.ToList();
			foreach (MonoBehaviour mb in Scripts(live).Where(mb => !mb.started)) {
				mb.started = true;
				Call(mb, "Start");
			}
			foreach (MonoBehaviour mb in Scripts(live).Where(mb => mb.started)) {
				Call(mb, "Update");
			}
			foreach (Coroutine co in coroutines.ToList()) {
				if (!objects.Contains(co.owner.gameObject) || !co.owner.gameObject.activeInHierarchy) {
					co.done = true;
				} else if (co.steppedFrame != frame && Time.time >= co.resumeAt) {
					Step(co);
				}
			}
			coroutines.RemoveAll(co => co.done);
			Input.keyDown = KeyCode.None;
			Input.mouseDown = false;
			Input.mouseUp = false;
			if (pendingLevel >= 0) {
				int level = pendingLevel;
				pendingLevel = -1;
				LoadScene(level);
			}
		}

		static IEnumerable<MonoBehaviour> Scripts(List<GameObject> live) {
			foreach (GameObject g in live) {
				foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>()) {
					if (objects.Contains(g) && g.activeInHierarchy && mb.enabled) {
						yield return mb;
					}
				}
			}
		}

		static GameObject Root(GameObject g) {
			return g.transform.parent == null ? g : Root(g.transform.parent.gameObject);
		}

		internal static void Awake(IEnumerable<GameObject> created) {
			foreach (GameObject g in created.ToList()) {
				foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>()) {
					if (objects.Contains(g)) {
						Call(mb, "Awake");
					}
				}
			}
		}

		internal static void Remove(GameObject g) {
			if (objects.Remove(g)) {
				foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>()) {
					Call(mb, "OnDestroy");
				}
			}
		}

		internal static void Step(Coroutine co) {
			co.steppedFrame = frame;
			if (!co.routine.MoveNext()) {
				co.done = true;
				return;
			}
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
			if (!coroutines.Contains(co)) {
				coroutines.Add(co);
			}
		}

		/// <summary>Calls a script's message method if it has one; an exception is logged, as the engine does.</summary>
		static void Call(MonoBehaviour mb, string name) {
			var key = Tuple.Create(mb.GetType(), name);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				m = mb.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			try {
				if (m != null) {
					m.Invoke(mb, null);
				}
			} catch (TargetInvocationException e) {
				Console.WriteLine("Exception: " + e.InnerException);
			}
		}
	}

	public static class Screen {
		public static int width = 720;
		public static int height = 1280;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum KeyCode { None, Escape }

	/// <summary>The host sets the pointer and this frame's presses; they clear after the frame.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static KeyCode keyDown;
		public static bool mouseDown;
		public static bool mouseUp;

		public static bool GetKeyDown(KeyCode key) {
			return key == keyDown;
		}

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && mouseUp;
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {
		/// <summary>
		/// A hit for every enabled collider on an active object whose box, its position plus or
		/// minus sprite size x scale / 2, holds the origin; the direction is not used.
		/// </summary>
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) {
			var hits = new List<RaycastHit2D>();
			foreach (GameObject g in PlayerLoop.objects.ToList()) {
				Collider2D col = g.GetComponent<Collider2D>();
				if (col == null || !col.enabled || !g.activeInHierarchy) {
					continue;
				}
				SpriteRenderer sr = g.GetComponent<SpriteRenderer>();
				Vector3 size = sr != null && sr.sprite != null ? sr.sprite.bounds.size : new Vector3(1, 1, 0);
				Vector3 scale = g.transform.lossyScale;
				Vector3 p = g.transform.position;
				if (Math.Abs(origin.x - p.x) <= Math.Abs(size.x * scale.x) / 2 && Math.Abs(origin.y - p.y) <= Math.Abs(size.y * scale.y) / 2) {
					hits.Add(new RaycastHit2D { collider = col });
				}
			}
			return hits.ToArray();
		}
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}

		public static void LogWarning(object message) {
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message) {
			Console.WriteLine("Error: " + message);
		}
	}

	/// <summary>
	/// Keeps its values in a JSON file that outlives the run: PLAYERPREFS_FILE names it, else
	/// .unity_playerprefs.json in the user's home folder.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, string> values;

		static string Path {
			get {
				return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
					?? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity_playerprefs.json");
			}
		}

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = File.Exists(Path) && new FileInfo(Path).Length > 0
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path))
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static bool HasKey(string key) {
			return Values.ContainsKey(key);
		}

		public static int GetInt(string key) {
			int v;
			return HasKey(key) && int.TryParse(Values[key], out v) ? v : 0;
		}

		public static void SetInt(string key, int value) {
			Values[key] = value.ToString();
		}

		public static string GetString(string key) {
			return HasKey(key) ? Values[key] : "";
		}

		public static void SetString(string key, string value) {
			Values[key] = value;
		}

		public static void Save() {
			File.WriteAllText(Path, JsonSerializer.Serialize(Values));
		}
	}

	public static class Application {
		public static int loadedLevel { get; internal set; }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(int index) {
			PlayerLoop.pendingLevel = index;
		}

		/// <summary>No browser here: prints the URL.</summary>
		public static void OpenURL(string url) {
			Console.WriteLine("[url] " + url);
		}

		/// <summary>Ends the host's run.</summary>
		public static void Quit() {
			Console.WriteLine("[quit]");
			PlayerLoop.quit = true;
		}
	}
}
