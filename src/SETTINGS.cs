using UnityEngine;

/// <summary>
/// Debug options read by the game's classes.
/// </summary>
public class SETTINGS
{
	public static SETTINGS instance = new SETTINGS();

	public bool OPTION_TILE_PATTERN_DEBUG;
}
