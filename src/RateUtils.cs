/*
 * Opens fixed store pages through Application.OpenURL: one to rate this app, one listing other
 * games.
 */
using System;
using UnityEngine;

[Serializable]
public class RateUtils {

  const string OtherGamesUrl = "market://search?q=pub:XXX";
  const string RateUrl = "market://details?id=com.sudoku.kings";

  public static void Rate() {
    Application.OpenURL(RateUrl);
  }

  public static void OtherGames() {
    Application.OpenURL(OtherGamesUrl);
  }
}
