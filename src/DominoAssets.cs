using UnityEngine;

/// <summary>
/// Holds the tile and table materials set in the inspector and hands out those of the chosen tile
/// set and table.
/// </summary>
public class DominoAssets : MonoBehaviour
{
	public static Material tileMaterial;
	public static Material darkTileMaterial;
	/// <summary>
	/// Indexed by pip count.
	/// </summary>
	public static Material[] TilePipMaterials;
	public static Material[] DarkTilePipMaterials;

	public Material[] tileSets; //White, Mixed, Black, Wood, Fancy
	public Material[] darkTileSets;
	public Material[] pips; //0 to 9 pips
	public Material[] darkPips;
	public Material logo;
	public Material[] tables; //Maple, Mahogany, Cloth, Ebony, Leather

	public void ActivateTileMaterials(int tileType)
	{
		tileMaterial = tileSets[tileType];
		darkTileMaterial = darkTileSets[tileType];
		TilePipMaterials = pips;
		DarkTilePipMaterials = darkPips;
	}

	/// <summary>
	/// Returns the logo and the table material, in that order.
	/// </summary>
	public Material[] GetTableMaterials(int tableType)
	{
		return new Material[] { logo, tables[tableType] };
	}
}
