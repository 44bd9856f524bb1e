/*
 * Holds the data and behaviour of one domino tile. `TileToPlace` is a plain serializable record
 * pairing a tile object with an id, two further values, a row and a tile value. `CTile` stores the
 * tile's two pip values, their sum and pair, and swaps between bright and dark material sets. It
 * also enables or shrinks its box collider depending on whether it is the owner's turn, and offers
 * order-insensitive value matching against a pair or a single number.
 */
using UnityEngine;
using System;

[System.Serializable]
public class TileToPlace {
	public GameObject gameTile;
	public int id;	
	public int otherVal;
	public int secondVal;
	public int row;
	public int tileValue;
}

[System.Serializable]
public class CTile : MonoBehaviour {
	public int valueL,valueR,valueSum,row;
	public Vector2 valuePair = Vector2.zero;
	public bool takenFromStack;
	public int rackIndex = -1;
	
	// Use this for initialization
	public void Start () {
		// Start caches the box collider and its size before `ChangeTurnMaterial` can use them,
		// then starts the tile with a zero-size collider.
		transform.renderer.materials[0] = DominoAssets.tileMaterial;
		bCollider = collider as BoxCollider;
		origSize = bCollider.size;
		bCollider.size = Vector3.zero;
	}
	
	public void SetValues(int v1, int v2){
		valueL = v1;
		valueR = v2;
		valueSum = v1+v2;
		valuePair = new Vector2(v1,v2);
		row = valueR;
		
		// Slot 0 is the tile body and slots 1 and 2 are pip materials indexed by the pip value, so
		// each pip value must be a valid index into the pip arrays.
		Material[] mMaterial = {DominoAssets.darkTileMaterial, DominoAssets.DarkTilePipMaterials[valueL], DominoAssets.DarkTilePipMaterials[valueR]};
		this.renderer.materials = mMaterial;
	}
	
	public void ChangeTurnMaterial(bool isTurn){
		if (isTurn){
			Material[] mMaterial = {DominoAssets.tileMaterial, DominoAssets.TilePipMaterials[valueL], DominoAssets.TilePipMaterials[valueR]};
			this.renderer.materials = mMaterial;
			// While it is the turn, the collider regains its cached size; otherwise it shrinks to
			// zero so it offers no hit area.
			bCollider.size = origSize;
		}
		else{
			Material[] mMaterial = {DominoAssets.darkTileMaterial, DominoAssets.DarkTilePipMaterials[valueL], DominoAssets.DarkTilePipMaterials[valueR]};
			this.renderer.materials = mMaterial;
			bCollider.size = Vector3.zero;
		}
	}
	
	public bool IsDouble(){
		return valueL == valueR;
	}
	
	public bool HasValue(int integer){
		
		bool returnVal = valueL == integer;
		if (!returnVal){
			returnVal = valueR == integer;
		}
		
		return returnVal;
	}
	
	/// <summary>
	/// Matching ignores order, so a 5|3 tile matches (3,5) as well as (5,3).
	/// </summary>
	public bool HasValues(int v1, int v2){
		bool returnVal = valueL == v1 && valueR == v2;
		
		if (!returnVal){
			returnVal = valueL == v2 && valueR == v1;	
		}
		
		return returnVal;
	}
	
	public bool HasValues(Vector2 v){
		bool returnVal = valuePair == v;
		
		if (!returnVal){
			returnVal = valuePair == new Vector2(v.y, v.x);
		}
		
		return returnVal;
	}
	
	/// <summary>
	/// This is true when the tile's pip sum is no more than the given sum; for example, a 2|3 tile
	/// (sum 5) against (1,4) returns true.
	/// </summary>
	public bool HasValuesInf(int v1, int v2){
		return valueSum <= (v1 + v2);
	}
	
	public bool HasValuesInf(Vector2 v){
		return !(valueSum > (v.x + v.y));
	}
	
	public void EnableRenderer(bool enabled){	
		transform.renderer.enabled = enabled;
	}
	
	private Vector3 origSize;
	private BoxCollider bCollider;
}
