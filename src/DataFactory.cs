using UnityEngine;
using System.Collections.Generic;
using System;
using SimpleJSON;

/// <summary>
/// Holds the packs and boards read from the level data; each load replaces what was read before.
/// </summary>
[Serializable]
public class DataFactory {
	public static List<PackModel> packs = new List<PackModel>();
	private static Dictionary<int, BoardModel> boards = new Dictionary<int, BoardModel>();

	/// <summary>
	/// Reads [{"id":1,"stars":1,"rating1":120000,"rating3":45000,"board":[[0,0,1,...],...]},...],
	/// where board[i][j] is the land of row i, column j.
	/// </summary>
	public static void LoadBoardsFromJson(TextAsset txt) {
		boards.Clear();
		JSONArray data = JSON.Parse(txt.text).AsArray;
		for (int k = 0; k < data.Count; k++) {
			JSONNode node = data[k];
			JSONArray rows = node["board"].AsArray;
			BoardModel model = new BoardModel();
			model.dimension = new Vec2(rows.Count, rows[0].AsArray.Count);
			model.board = new int[model.dimension.x, model.dimension.y];
			for (int i = 0; i < model.dimension.x; i++) {
				for (int j = 0; j < model.dimension.y; j++) {
					model.board[i, j] = rows[i][j].AsInt;
				}
			}
			model.stars = node["stars"].AsInt;
			model.rating1 = node["rating1"].AsInt;
			model.rating3 = node["rating3"].AsInt;
			boards[node["id"].AsInt] = model;
		}
	}

	/// <summary>
	/// Reads [{"name":"...","description":"...","stars":1,"starUnlock":0,"boardIds":[1,2,...]},...].
	/// </summary>
	public static void LoadPacksFromJson(TextAsset txt) {
		packs.Clear();
		JSONArray data = JSON.Parse(txt.text).AsArray;
		for (int k = 0; k < data.Count; k++) {
			JSONNode node = data[k];
			PackModel pack = new PackModel();
			pack.name = node["name"].Value;
			pack.description = node["description"].Value;
			pack.stars = node["stars"].AsInt;
			pack.starUnlock = node["starUnlock"].AsInt;
			JSONArray ids = node["boardIds"].AsArray;
			for (int i = 0; i < ids.Count; i++) {
				pack.boardIds.Add(ids[i].AsInt);
			}
			packs.Add(pack);
		}
	}

	/// <summary>
	/// The board of the current pack at that pack's current level.
	/// </summary>
	public static BoardModel GetCurrentBoardModel() {
		PackModel pack = packs[Settings.currentPack];
		return boards[pack.boardIds[Settings.currentLevels[Settings.currentPack]]];
	}
}
