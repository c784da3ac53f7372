using System;

/// <summary>
/// One board: its size, the land number of each cell, the kings per row, column and land, and
/// the times (in milliseconds) that part 1 and 2 stars from 3.
/// </summary>
[Serializable]
public class BoardModel {
	public Vec2 dimension;
	public int[,] board;
	public int stars;
	public int rating1;
	public int rating3;
}
