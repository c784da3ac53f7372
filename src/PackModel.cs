using System;
using System.Collections.Generic;

/// <summary>
/// One pack of boards, as the home screen lists it.
/// </summary>
[Serializable]
public class PackModel {
	public string name;
	public string description;
	public int stars;
	public int starUnlock;
	public List<int> boardIds = new List<int>();
}
