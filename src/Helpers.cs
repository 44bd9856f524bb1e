using System.Globalization;
using UnityEngine;

namespace Helpers
{
	public static class Utilities
	{
		public const float Epsilon = 0.01f;

		public static bool IsEven(int value)
		{
			return value % 2 == 0;
		}

		/// <summary>
		/// Draws the rect on the board plane: rect x and y are world x and z.
		/// </summary>
		public static void DebugDrawRect(Rect rect, Color color, float duration = 0)
		{
			Vector3 a = new Vector3(rect.xMin, 0, rect.yMin);
			Vector3 b = new Vector3(rect.xMax, 0, rect.yMin);
			Vector3 c = new Vector3(rect.xMax, 0, rect.yMax);
			Vector3 d = new Vector3(rect.xMin, 0, rect.yMax);
			Debug.DrawLine(a, b, color, duration);
			Debug.DrawLine(b, c, color, duration);
			Debug.DrawLine(c, d, color, duration);
			Debug.DrawLine(d, a, color, duration);
		}

		public static void DebugDrawLine(Vector3 from, Vector3 to, Color color)
		{
			Debug.DrawLine(from, to, color);
		}

		/// <summary>
		/// The yaw of each direction, as TileControl.FlipTile turns it: NORTH 0, EAST 90, SOUTH 180,
		/// WEST 270.
		/// </summary>
		public static Vector3 ConvertDirectionToAngles(TILE_DIRECTION direction)
		{
			switch (direction)
			{
				case TILE_DIRECTION.EAST:
					return new Vector3(0, 90, 0);
				case TILE_DIRECTION.SOUTH:
					return new Vector3(0, 180, 0);
				case TILE_DIRECTION.WEST:
					return new Vector3(0, 270, 0);
				default:
					return Vector3.zero;
			}
		}

		/// <summary>
		/// The direction of the yaw rounded to the nearest quarter turn, so 359.8 gives NORTH.
		/// </summary>
		public static TILE_DIRECTION ConvertAnglesToDirection(Vector3 angles)
		{
			float yaw = ((angles.y % 360) + 360) % 360;
			switch (Mathf.RoundToInt(yaw / 90) % 4)
			{
				case 1:
					return TILE_DIRECTION.EAST;
				case 2:
					return TILE_DIRECTION.SOUTH;
				case 3:
					return TILE_DIRECTION.WEST;
				default:
					return TILE_DIRECTION.NORTH;
			}
		}
	}

	public static class GameObjData
	{
		public static Vector3 GetSizeOf(GameObject obj)
		{
			return obj.renderer.bounds.size;
		}

		/// <summary>
		/// The tile's footprint on the board plane (x, z): tileSize.x wide and tileSize.z long for
		/// EAST and WEST, turned a quarter for NORTH and SOUTH. Centred on the position, or with its
		/// corner there.
		/// </summary>
		public static Rect GetTileRect(Vector3 pos, Vector3 tileSize, TILE_DIRECTION direction, bool centred)
		{
			bool alongZ = direction == TILE_DIRECTION.EAST || direction == TILE_DIRECTION.WEST;
			float width = alongZ ? tileSize.x : tileSize.z;
			float height = alongZ ? tileSize.z : tileSize.x;
			Rect rect = new Rect(pos.x, pos.z, width, height);
			if (centred)
				rect.center = new Vector2(pos.x, pos.z);
			return rect;
		}
	}

	/// <summary>
	/// Save-state fields end with GUISettingss.cSplit and use the invariant culture, which
	/// GameManager.LoadGameState reads back.
	/// </summary>
	public static class Extensions
	{
		public static string ToSaveFormat(this int value)
		{
			return value.ToString(CultureInfo.InvariantCulture) + GUISettingss.cSplit;
		}

		public static string ToSaveFormat(this Vector2 value)
		{
			return Field(value.x) + Field(value.y);
		}

		public static string ToSaveFormat(this Vector3 value)
		{
			return Field(value.x) + Field(value.y) + Field(value.z);
		}

		public static void DebugRect(this Rect rect, Color color, float duration)
		{
			Utilities.DebugDrawRect(rect, color, duration);
		}

		private static string Field(float value)
		{
			return value.ToString(CultureInfo.InvariantCulture) + GUISettingss.cSplit;
		}
	}
}
