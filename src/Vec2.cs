using System;

/// <summary>
/// A board coordinate: x is the row, y the column.
/// </summary>
[Serializable]
public class Vec2 {
	public int x;
	public int y;

	public Vec2(int x, int y) {
		this.x = x;
		this.y = y;
	}
}
