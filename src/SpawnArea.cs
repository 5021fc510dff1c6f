/*
 * A horizontal spawn band: an X range at one fixed height.
 */
using UnityEngine;

public struct SpawnArea {
	public float MinPosX;
	public float MaxPosX;
	public float PosY;

	public SpawnArea( float min, float max, float y ) {
		MinPosX = min;
		MaxPosX = max;
		PosY = y;
	}

	public float Width { 
		get {
			return MaxPosX - MinPosX;
		}
	}

	/// <summary>
	/// For MinPosX -2 and MaxPosX 4, Width is 6 and Center is 1.
	/// </summary>
	public float Center {
		get {
			return (MinPosX + MaxPosX) * 0.5f;
		}
	}
}
