/*
 * Holds the game's global state in static fields (palettes, per-pack progress, sound and music
 * switches, stars and flags) and keeps it in PlayerPrefs. GetDataFromPref fills the fields from
 * storage once per run. Each Set method updates one field, writes its key and saves at once.
 * Per-pack arrays of 15 entries are stored as one '|'-joined string and parsed back in the same
 * order, and NextLevel uses these setters to move progress forward.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


[Serializable]
public class Settings {
	public static int HOME_SCENE = 0;
	public static int GAME_SCENE = 1;
	public static int CHOOSE_LEVEL_SCENE = 2;
	public static int TUTORIAL_SCENE = 3;
	public static int VICTORY_SCENE = 4;
  
	/// <summary>
	/// Each palette has four entries, one per page, indexed by currentPage. A page groups four
	/// packs.
	/// </summary>
	public static Color[] ACTIVE_COLORS = {
		new Color(0/255.0f, 129/255.0f, 97/255.0f, 1f),
		new Color(167/255.0f, 148/255.0f, 0/255.0f, 1f),
		new Color(174/255.0f, 64/255.0f, 64/255.0f, 1f),
		new Color(124/255.0f, 37/255.0f, 129/255.0f, 1f)
	};

	 public static Color[] LIGHT_COLORS = {
		new Color(130/255.0f, 208/255.0f, 189/255.0f, 1f),
		new Color(218/255.0f, 206/255.0f, 114/255.0f, 1),
		new Color(255/255.0f, 167/255.0f, 167/255.0f, 1f),
		new Color(249/255.0f, 144/255.0f, 255/255.0f, 1f)
	};

	/// <summary>
	/// These use the same RGB as ACTIVE_COLORS with alpha 107/255, so they draw partly transparent.
	/// </summary>
	public static Color[] DEACTIVE_COLORS = {
		new Color(0/255.0f, 129/255.0f, 97/255.0f, 107/255.0f),
		new Color(167/255.0f, 148/255.0f, 0/255.0f, 107/255.0f),
		new Color(174/255.0f, 64/255.0f, 64/255.0f, 107/255.0f),
		new Color(124/255.0f, 37/255.0f, 129/255.0f, 107/255.0f)
	};

	public static Color[] GAME_HEADER_COLORS = {
		new Color(0/255.0f, 129/255.0f, 97/255.0f, 50/255.0f),
		new Color(167/255.0f, 148/255.0f, 0/255.0f, 50/255.0f),
		new Color(174/255.0f, 64/255.0f, 64/255.0f, 50/255.0f),
		new Color(124/255.0f, 37/255.0f, 129/255.0f, 50/255.0f)
	};


	public static Color[] ALERT_COLORS = {
		new Color(182/255.0f, 128/255.0f, 128/255.0f, 1f),
		new Color(182/255.0f, 128/255.0f, 128/255.0f, 1f),
		new Color(219/255.0f, 127/255.0f, 127/255.0f, 1f),
		new Color(182/255.0f, 128/255.0f, 128/255.0f, 1f)
	};
  
	public static Color[] CURRENT_COLORS = {
		new Color(0/255.0f, 195/255.0f, 122/255.0f, 1f),
		new Color(223/255.0f, 189/255.0f, 0/255.0f, 1f),
		new Color(255/255.0f, 105/255.0f, 105/255.0f, 1f),
		new Color(203/255.0f, 47/255.0f, 212/255.0f, 1f)
	};

	/// <summary>
	/// Per-pack progress for 15 packs, where the index is the pack number. This array holds the
	/// level the player is on in each pack.
	/// </summary>
	public static int[] currentLevels = new int[15];
	/// <summary>
	/// -1 means no level has been passed in that pack, so the first level finished in NextLevel
	/// (index 0 or above) replaces it.
	/// </summary>
	public static int[] passedLevels = {-1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1};
	public static int[] collectedStars = new int[15];
	public static bool[] unlockeds = {true, false, false, false, false, false, false, false, false, false, false, false, false, false, false};

	private static string CURRENT_PACK_KEY = "alkdfja.adsfadsfadf.currentPack";
	private static string CURRENT_LEVELS_KEY = "alkdfja.adsfadsfadf.currentLevels";
	private static string PASSED_LEVELS_KEY = "alkdfja.adsfadsfadf.passedLevels";
	private static string COLLECTEDSTARS_KEY = "alkdfja.adsfadsfadf.collectedStars";
	private static string UNLOCKED_KEY = "alkdfja.adsfadsfadf.unlockeds";
	private static string SOUND_KEY = "alkdfja.adsfadsfadf.sound";
	private static string MUSIC_KEY = "alkdfja.adsfadsfadf.music";
	private static string STARS_KEY = "alkdfja.adsfadsfadf.stars";
	private static string EXPIRE_KEY = "alkdfja.adsfadsfadf.expire";
	private static string FB_KEY = "alkdfja.adsfadsfadf.fb";
	private static string HAS_PLAY_1_KING_KEY = "alkdfja.adsfadsfadf.hasPlay1King";
	private static string HAS_PLAY_2_KING_KEY = "alkdfja.adsfadsfadf.hasPlay2King";
	private static string USER_RATED_KEY = "alkdfja.adsfadsfadf.userRated";

	public static int STARS_PER_VIDEO = 1;
	public static int STARS_PER_FRIEND = 1;
	public static int EXCLUDE_SIZE_LIST = 50;
	/// <summary>
	/// 120 hours, i.e. five days.
	/// </summary>
	public static TimeSpan CACHED_TIME = new TimeSpan(120,0,0);

	/// <summary>
	/// Stays MinValue until a saved expiry is loaded or set. SaveExpire stores whatever value is
	/// here.
	/// </summary>
	public static DateTime expire_at = DateTime.MinValue;
	public static int stars = 0;
	public static int currentPack = 0;
	public static int currentPage = 0;
	public static bool sound = true;
	public static bool music = true;
	public static bool hasPlay1King = false;
	public static bool hasPlay2Kings = false;
	public static bool userRated = false;

	public static List<string> fbList = new List<string>();
	/// <summary>
	/// Set at the start of GetDataFromPref, so later calls return at once even if that load stopped
	/// early.
	/// </summary>
	private static bool prefLoaded = false;

	public static bool isTutorial2King = false;
	public static float seconds = 0;

	public static int completeStars = 0;

	/// <summary>
	/// Reads each stored key into its field and leaves the default for any absent key. Call it
	/// before reading progress, because the fields start at their defaults.
	/// </summary>
	public static void GetDataFromPref() {
		if (prefLoaded) {
			return;
		}
		prefLoaded = true;

		if (PlayerPrefs.HasKey(STARS_KEY)) {
			stars = PlayerPrefs.GetInt(STARS_KEY);
		}

		if (PlayerPrefs.HasKey(CURRENT_PACK_KEY)) {
			currentPack = PlayerPrefs.GetInt(CURRENT_PACK_KEY);
			// The page comes from the pack, four packs per page: pack 9 gives 9 / 4 = page 2.
			currentPage = currentPack / 4;
		}

		if (PlayerPrefs.HasKey(SOUND_KEY)) {
			sound = PlayerPrefs.GetInt(SOUND_KEY) != 0;
		}

		if (PlayerPrefs.HasKey(MUSIC_KEY)) {
			music = PlayerPrefs.GetInt(MUSIC_KEY) != 0;
		}


		if (PlayerPrefs.HasKey(CURRENT_LEVELS_KEY)) {
			string temp = PlayerPrefs.GetString(CURRENT_LEVELS_KEY);
			// Empty pieces are kept, so a value written by SetCurrentLevels splits into 15 parts.
			// "3|0|…|0" gives currentLevels[0] = 3.
			string[] tempA = temp.Split("|"[0]);
			// A count other than 15 returns from the whole method, so every key read after this
			// one keeps its default for this run.
			if (tempA.Length != 15) {
				return;
			}

			for (int i = 0; i < tempA.Length; i++) {
				int t = 0;
				// A piece that fails to parse, including an empty one, leaves t at 0.
				int.TryParse(tempA[i], out t);
				currentLevels[i] = t;
			}
		}

		if (PlayerPrefs.HasKey(PASSED_LEVELS_KEY)) {
			string temp = PlayerPrefs.GetString(PASSED_LEVELS_KEY);
			string[] tempA = temp.Split("|"[0]);
			if (tempA.Length != 15) {
				return;
			}

			for (int i = 0; i < tempA.Length; i++) {
				int t = 0;
				int.TryParse(tempA[i], out t);
				passedLevels[i] = t;
			}
		}

		if (PlayerPrefs.HasKey(UNLOCKED_KEY)) {
			string temp = PlayerPrefs.GetString(UNLOCKED_KEY);
			string[] tempA = temp.Split("|"[0]);
			if (tempA.Length != 15) {
				return;
			}

			for (int i = 0; i < tempA.Length; i++) {
				int t = 0;
				int.TryParse(tempA[i], out t);
				// SetUnlockeds stores these as 1 or 0, and any non-zero number reads as unlocked.
				unlockeds[i] = t != 0;
			}
		}

		if (PlayerPrefs.HasKey(COLLECTEDSTARS_KEY)) {
			string temp = PlayerPrefs.GetString(COLLECTEDSTARS_KEY);
			string[] tempA = temp.Split("|"[0]);
			if (tempA.Length != 15) {
				return;
			}

			for (int i = 0; i < tempA.Length; i++) {
				int t = 0;
				int.TryParse(tempA[i], out t);
				collectedStars[i] = t;
			}
		}

		if (PlayerPrefs.HasKey(FB_KEY)) {
			string temp = PlayerPrefs.GetString(FB_KEY);
			// Unlike the arrays above, empty pieces are dropped and any count is accepted. Entries
			// are appended to whatever fbList already holds.
			string[] tempA = temp.Split(new char[] {"|"[0]}, StringSplitOptions.RemoveEmptyEntries);
			fbList.AddRange(tempA);
		}

		if (PlayerPrefs.HasKey(EXPIRE_KEY)) {
			string temp = PlayerPrefs.GetString(EXPIRE_KEY);
			// The value is stored as DateTime.ToBinary in decimal text. Non-numeric text makes
			// Convert.ToInt64 throw, which ends the load with the later flags unread.
			long longT = Convert.ToInt64(temp);
			expire_at = DateTime.FromBinary(longT);
		}

		if (PlayerPrefs.HasKey(HAS_PLAY_1_KING_KEY)) {
			hasPlay1King = PlayerPrefs.GetInt(HAS_PLAY_1_KING_KEY) != 0;
		}

		if (PlayerPrefs.HasKey(HAS_PLAY_2_KING_KEY)) {
			hasPlay2Kings = PlayerPrefs.GetInt(HAS_PLAY_2_KING_KEY) != 0;
		}

		if (PlayerPrefs.HasKey(USER_RATED_KEY)) {
			userRated = PlayerPrefs.GetInt(USER_RATED_KEY) != 0;
		}
	}

	/// <summary>
	/// Each setter below updates its field, writes its key and calls PlayerPrefs.Save, so the
	/// change is flushed to storage right away.
	/// </summary>
	public static void SetStars(int s) {
		stars = s;
		PlayerPrefs.SetInt(STARS_KEY, stars);
		PlayerPrefs.Save();
	}

	public static void SetCurrentPack(int pack) {
		currentPack = pack;
		PlayerPrefs.SetInt(CURRENT_PACK_KEY, currentPack);
		PlayerPrefs.Save();
	}

	public static void SetSound(bool b) {
		sound = b;
		PlayerPrefs.SetInt(SOUND_KEY, sound ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static void SetMusic(bool b) {
		music = b;
		PlayerPrefs.SetInt(MUSIC_KEY, music ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// pack must be 0 to 14. The whole array is rewritten each time: all zeros with pack 2 set to 5
	/// stores "0|0|5|0|…|0".
	/// </summary>
	public static void SetCurrentLevels(int pack, int level) {
		currentLevels[pack] = level;
		string temp = "" + currentLevels[0];
		for (int i = 1; i < currentLevels.Length; i++) {
			temp = temp + "|" + currentLevels[i];
		}

		PlayerPrefs.SetString(CURRENT_LEVELS_KEY, temp);
		PlayerPrefs.Save();
	}

	public static void SetPassedLevels(int pack, int level) {
		passedLevels[pack] = level;
		string temp = "" + passedLevels[0];
		for (int i = 1; i < passedLevels.Length; i++) {
			temp = temp + "|" + passedLevels[i];
		}
		PlayerPrefs.SetString(PASSED_LEVELS_KEY, temp);
		PlayerPrefs.Save();
	}

	public static void SetCollectedStars(int pack, int s) {
		collectedStars[pack] = s;
		string temp = "" + collectedStars[0];
		for (int i = 1; i < collectedStars.Length; i++) {
			temp = temp + "|" + collectedStars[i];
		}
		PlayerPrefs.SetString(COLLECTEDSTARS_KEY, temp);
		PlayerPrefs.Save();
	}

	public static void SetUnlockeds(int pack, bool b) {
		unlockeds[pack] = b;
		// Booleans are stored as 1 or 0 so GetDataFromPref can read them back with int.TryParse.
		string temp = "" + (unlockeds[0] ? 1 : 0);
		for (int i = 1; i < unlockeds.Length; i++) {
			temp = temp + "|" + (unlockeds[i] ? 1 : 0);
		}
		PlayerPrefs.SetString(UNLOCKED_KEY, temp);
		PlayerPrefs.Save();
	}

	public static void SaveFbList() {
		// An empty list saves an empty string, which reads back as no entry.
		string  join = string.Join("|", fbList.ToArray());
		Debug.Log(join);
		PlayerPrefs.SetString(FB_KEY, join);
		PlayerPrefs.Save();
	}

	public static void SaveExpire() {
		string temp = expire_at.ToBinary().ToString();
		PlayerPrefs.SetString(EXPIRE_KEY, temp);
		PlayerPrefs.Save();
	}

	public static void SetHasPlay1King(bool b) {
		hasPlay1King = b;
		PlayerPrefs.SetInt(HAS_PLAY_1_KING_KEY, hasPlay1King ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static void SetHasPlay2Kings(bool b) {
		hasPlay2Kings = b;
		PlayerPrefs.SetInt(HAS_PLAY_2_KING_KEY, hasPlay2Kings ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static void SetUserRated(bool b) {
		userRated = b;
		PlayerPrefs.SetInt(USER_RATED_KEY, userRated ? 1 : 0);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Advances the current pack after a level is finished, with levels 0-based up to
	/// boardIds.Count - 1. With 10 boards and level 4, current becomes 5 and passed rises to 4 if
	/// it was lower. With level 9, the last one, current stays 9 and passed becomes 9.
	/// </summary>
	public static void NextLevel() {
		int level = currentLevels[currentPack];
		int maxLevel = DataFactory.packs[currentPack].boardIds.Count;
		if (level == maxLevel -1) {
			SetPassedLevels(currentPack, level);
		} else {
			SetCurrentLevels(currentPack, level+1);
			if (passedLevels[currentPack] < level) {
				SetPassedLevels(currentPack, level);
			}
		}
	}

	/// <summary>
	/// Clears the running game's timer and star count and leaves progress and preferences as they
	/// are.
	/// </summary>
	public static void Reset() {
		seconds = 0;
		completeStars = 0;
	}

	/// <summary>
	/// au is used only while the sound switch is on.
	/// </summary>
	public static void PlaySound(AudioSource au) {
		if (sound) {
			au.Play();
		}
	}
}
