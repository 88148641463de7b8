/*
 * Immutable grid vertex that pairs integer x and y indices with a height.
 */
using UnityEngine;

public readonly struct TerrainVertex
{
	public readonly int x;
	public readonly int y;
	public readonly float height;


	public TerrainVertex(int x, int y, float height)
	{
		this.x = x;
		this.y = y;
		this.height = height;
	}
}
