/*
 * Keeps a line of domino tile GameObjects in play order, from the first open end at index 0 to the
 * last open end, with the open pip at each end held in initialPip and lastPip. The two AddTile
 * overloads append or insert tiles, update those pips, Count and the chainObjs mirror. MatchTile
 * decides whether and how a tile brought to one end fits: it turns a human player's tile and only
 * classifies a bot's. IsAreaFreeFor and IsAreaAdjacent test a rectangle against the tile
 * rectangles, while WillBlockChain and IsChainBlocked move one of four direction patterns to an
 * end and run tiles through it. ReorganizeChain lays every tile out again as a zigzag of rows
 * growing outward from the middle tile.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Serializable so Unity can store these public fields, the four patterns included, with whatever
/// component holds a CChain.
/// </summary>
[System.Serializable]
public class CChain 
{
    //Tile properties-related
	public ArrayList tileList;
	/// <summary>
	/// Array copy of tileList, rewritten after every AddTile; it is only as long as Create made it,
	/// so Create must run first with room for every tile the chain will hold.
	/// </summary>
	public GameObject[] chainObjs;
	/// <summary>
	/// Parent transform for every tile added; ReorganizeChain moves it to local (0, 1, 0) before
	/// laying tiles out.
	/// </summary>
	public  GameObject chainDepo;
	/// <summary>
	/// Pip left open at the first end; a tile added there must show it on one half, and AddTile
	/// replaces it with that tile's other half.
	/// </summary>
	public int initialPip;
	/// <summary>
	/// Pip left open at the last end, kept the same way as initialPip.
	/// </summary>
	public int lastPip;
	/// <summary>
	/// Largest distance between a dropped tile and the end tile at which Match_Case still looks for
	/// a fit.
	/// </summary>
	public float compDistance;
	/// <summary>
	/// Number of tiles, raised by one in each AddTile overload alongside the list.
	/// </summary>
	public int Count;
	public Vector2 seedPosition;
	/// <summary>
	/// How many epsilons IsAreaAdjacent adds to the width and height of a single tile's probe; at
	/// zero the probe keeps its size.
	/// </summary>
	public int adjustEpsilonMultiplier;
	
    //Pattern-related
	public CPattern upPtn;
	public CPattern rightPtn;
	public CPattern downPtn;
	public CPattern leftPtn;
	
    //Status-related
	public bool doneRearranging;
	
	/// <summary>
	/// Starts empty with doneRearranging true; chainObjs and the four patterns are not made here.
	/// </summary>
	public CChain() 
	{
		this.tileList = new ArrayList();
		this.seedPosition = Vector2.zero;
		this.doneRearranging = true;
	}
    //		----------
	virtual public GameObject GetFirstTile()
	{
		// The tile whose free half shows initialPip.
		return tileList[0] as GameObject;
	}
	//		----------
	virtual public GameObject GetEndTile() 
	{
		// Uses tileList.Count, not Count, for the last index.
		return tileList[(tileList.Count-1)] as GameObject;
	}
	//		----------
	virtual public void Create(int setSize) 
	{
		// Replaces any earlier array, so tiles already listed reappear in it only at the next
		// AddTile.
		chainObjs = new GameObject[setSize];
	}
	//		----------
	virtual public void CreatePatterns() 
	{
		// All four patterns are built with the tile width tileSize.x and their own direction.
		upPtn.Create(GUISettingss.tileSize.x, TILE_DIRECTION.UP);
		rightPtn.Create(GUISettingss.tileSize.x, TILE_DIRECTION.RIGHT);
		downPtn.Create(GUISettingss.tileSize.x, TILE_DIRECTION.DOWN);
		leftPtn.Create(GUISettingss.tileSize.x, TILE_DIRECTION.LEFT);		
	}
	//		----------
	virtual public void ResetPatternsFlags() 
	{
		// Calls ResetFlags on all four patterns; IsPatternHitting does not, so this is the call in
		// this class that clears what the patterns hold.
		upPtn.ResetFlags();
		rightPtn.ResetFlags();
		downPtn.ResetFlags();
		leftPtn.ResetFlags();
	}
	//		----------
	virtual public bool IsAreaFreeFor(Rect ptRect, CHAIN_POS POS, bool isDouble)
	{
		// The end tile being built on is skipped, index 0 for FIRST and the last index otherwise,
		// so the tile the new one attaches to never counts as overlap.
		int begin = 0;
		int end = Count;
		if(POS == CHAIN_POS.FIRST)
		{
			begin++;
		}
		else
		{
			end--;
		}
		
		if(isDouble)
		{
			// For a double the probe shrinks to 80% about the same centre: a 10 by 20 rect becomes
			// 8 by 16 with its centre unchanged.
			Vector2 tmpPos = ptRect.center;
			ptRect.width = ptRect.width * .8f;
			ptRect.height = ptRect.height * .8f;
			ptRect.center = tmpPos;
		}
		
		// Epsilon pulls each corner probe just inside the rectangle, so a tile that only shares an
		// edge with it does not count.
		float epsilon = Helpers.Utilities.Epsilon;
		Helpers.Utilities.DebugDrawRect(ptRect, Color.cyan);

		// Scans begin to end - 1; with a single tile the range is empty for either POS and the
		// area counts as free.
		for (int i = begin; i < end; i++) 
		{
            Rect r = (tileList[i] as GameObject).GetComponent<TileControl>().GetRect();
			// Overlap is judged only by five probe points: the centre and the four corners moved
			// inward by epsilon. A tile that contains none of them does not count.
			if ( r.Contains(ptRect.center) || 
				r.Contains(new Vector2( ptRect.xMin + epsilon, ptRect.yMax - epsilon ) )  || 
				r.Contains(new Vector2( ptRect.xMin + epsilon, ptRect.yMin + epsilon ) ) ||
				r.Contains(new Vector2( ptRect.xMax - epsilon, ptRect.yMin + epsilon ) ) ||
				r.Contains(new Vector2( ptRect.xMax - epsilon, ptRect.yMax - epsilon ) ) ) 
			{
				return false;		
            }
        }
		return true;
	}
	//		----------
	virtual public bool IsAreaAdjacent (Rect ptRect, CHAIN_POS POS, bool isDouble) 
	{
		// Same end-tile skip as IsAreaFreeFor; with a single tile the range is empty and the
		// result is false.
		int begin = 0;
		int end = Count;
		if(POS == CHAIN_POS.FIRST) 
		{
			begin++;
		}
		else 
		{
			end--;
		}
		Rect rect;
		float epsilon = Helpers.Utilities.Epsilon;
		Vector2 tmpPos = ptRect.center;
		// A single tile's probe grows by epsilon times adjustEpsilonMultiplier in each dimension,
		// and a double's shrinks to 80%; the centre is then put back so the change is split over
		// both sides. Example: epsilon 0.01 and multiplier 5 turn a 1 by 2 rect into 1.05 by 2.05.
		if (!isDouble) 
		{
			ptRect.width += epsilon * adjustEpsilonMultiplier;
			ptRect.height += epsilon * adjustEpsilonMultiplier;
		}
		else 
		{
			ptRect.width *= .8f;
			ptRect.height *= .8f;
		}
		ptRect.center = tmpPos;
		Helpers.Utilities.DebugDrawRect(ptRect, Color.magenta);

		for (int i = begin; i < end; i++) 
		{
			rect = (tileList[i] as GameObject).GetComponent<TileControl>().GetRect();

			// The test runs the other way from IsAreaFreeFor: the probe must contain the tile's
			// centre or one of its exact corners, so a tile counts as adjacent once a corner falls
			// inside the widened probe.
			if ( ptRect.Contains(rect.center) || 
				ptRect.Contains(new Vector2( rect.xMin, rect.yMax ) )  || 
				ptRect.Contains(new Vector2( rect.xMin, rect.yMin ) ) ||
				ptRect.Contains(new Vector2( rect.xMax, rect.yMin ) ) ||
				ptRect.Contains(new Vector2( rect.xMax, rect.yMax ) ) ) 
            {
                return true;		
            }
        }
		return false;
	}
	//		----------
	virtual public bool WillBlockChain(Vector3 pos, CHAIN_POS POS, TILE_DIRECTION dir, bool isDouble) 
	{
		// With fewer than three tiles nothing is reported as blocking.
		if (Count < 3) 
		{
			return false;
		}

		// Unlike IsChainBlocked, the whole chain, both ends included, goes to the pattern test.
		int begin = 0;
		int end = Count;
		TILE_DIRECTION chosenDir = TILE_DIRECTION.NONE;
		Vector3 chosenPos = Vector3.zero;
		GameObject pivotObj = null;
		int pivotPip = 0;

		bool dblStraight = false;
		if (POS == CHAIN_POS.FIRST)
		{
			// A double at the end lies crosswise, so the tile next to it, index 1 or Count - 2,
			// gives the direction; that index exists because Count is at least three here.
			pivotObj = GetFirstTile();
			if ((pivotObj.GetComponent(typeof(CTile)) as CTile).IsDouble()) 
			{
				pivotObj = tileList[1] as GameObject;
			}
			// A single new tile is tested at its own position in the given direction; a double is
			// tested at the pivot's position in the direction read from the pivot.
			if (!isDouble) 
			{
				chosenPos = pos;
				dblStraight = true;
			}
			else 
			{
				chosenPos = pivotObj.transform.position;
			}
			pivotPip = this.initialPip;
		}
		else if (POS == CHAIN_POS.LAST) 
		{
			pivotObj = GetEndTile();
			if ((pivotObj.GetComponent(typeof(CTile)) as CTile).IsDouble()) 
			{
				pivotObj = tileList[Count - 2] as GameObject;
			}
			if (!isDouble) 
			{
				chosenPos = pos;
				dblStraight = true;
			}
			else 
			{
				chosenPos = pivotObj.transform.position;
			}
			pivotPip = this.lastPip;
		}
		if (dblStraight) 
		{
			chosenDir = dir;
		}
		else if (pivotObj.GetComponent<TileControl>().direction == TILE_DIRECTION.UP) 
		{
			if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueR==pivotPip) 
			{
				chosenDir = TILE_DIRECTION.UP;
			}
			else if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueL==pivotPip) 
			{
				chosenDir = TILE_DIRECTION.DOWN;
			}
		}
		else if (pivotObj.GetComponent<TileControl>().direction == TILE_DIRECTION.RIGHT) 
		{
			if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueR==pivotPip) 
			{
				chosenDir = TILE_DIRECTION.RIGHT;
			}
			else if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueL==pivotPip) 
			{
				chosenDir = TILE_DIRECTION.LEFT;
			}
		}
		else if (pivotObj.GetComponent<TileControl>().direction == TILE_DIRECTION.DOWN) 
		{
			if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueR==pivotPip) 
			{
				chosenDir = TILE_DIRECTION.DOWN;
			}
			else if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueL==pivotPip) 
			{
				chosenDir = TILE_DIRECTION.UP;
			}
		}
		else if (pivotObj.GetComponent<TileControl>().direction == TILE_DIRECTION.LEFT) 
		{
			if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueR==pivotPip) 
			{
				chosenDir = TILE_DIRECTION.LEFT;
			}
			else if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueL==pivotPip) 
			{
				chosenDir = TILE_DIRECTION.RIGHT;
			}
		}

		if (TestPatternAt(chosenPos, begin, end, chosenDir, POS, isDouble)) 
		{
			Debug.Log("A truth");
			return true;
		}
		return false;
	}
	//		----------
	virtual public bool IsChainBlocked(CHAIN_POS POS) 
	{
		// The range drops the end tile when it is single; with a double end the double stays in
		// the range, its position is the test point, and its neighbour sets the direction.
		int begin = 0;
		int end = Count;
		TILE_DIRECTION dir = TILE_DIRECTION.NONE;
		TILE_DIRECTION alt = TILE_DIRECTION.NONE;
		GameObject pivotObj = null;
		Vector3 pivotPos = Vector3.zero;
		int pivotPip = 0;
		bool isDblPivot = false;

		if (POS == CHAIN_POS.FIRST) 
		{
			if ((GetFirstTile().GetComponent(typeof(CTile)) as CTile).IsDouble()) 
			{
				pivotObj = tileList[1] as GameObject;
				pivotPos = GetFirstTile().transform.position;
				isDblPivot = true;
			}
			else 
			{
				pivotObj = this.GetFirstTile();
				pivotPos = pivotObj.transform.position;
				begin++;
            }
            pivotPip = initialPip;
        }
        else if (POS == CHAIN_POS.LAST) 
		{
			if ((GetEndTile().GetComponent(typeof(CTile)) as CTile).IsDouble()) 
			{
				pivotObj = tileList[Count-2] as GameObject;
				pivotPos = GetEndTile().transform.position;
				isDblPivot = true;
			}
			else 
			{
				pivotObj = GetEndTile();
				pivotPos = pivotObj.transform.position;
				end--;
			}
			pivotPip = this.lastPip;
		}

		// Same direction table as WillBlockChain: the open pip on valueR keeps the pivot's
		// direction, on valueL reverses it.
		if (pivotObj.GetComponent<TileControl>().direction == TILE_DIRECTION.UP) 
		{
			if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueR==pivotPip) 
			{
				dir = TILE_DIRECTION.UP;
			}
			else if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueL==pivotPip) 
			{
				dir = TILE_DIRECTION.DOWN;
			}
			alt = TILE_DIRECTION.RIGHT;
		}
		else if (pivotObj.GetComponent<TileControl>().direction == TILE_DIRECTION.RIGHT) 
		{
			if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueR==pivotPip) 
			{
				dir = TILE_DIRECTION.RIGHT;
			}
			else if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueL==pivotPip) 
			{
				dir = TILE_DIRECTION.LEFT;
			}
			alt = TILE_DIRECTION.UP;
		}
		else if (pivotObj.GetComponent<TileControl>().direction == TILE_DIRECTION.DOWN) 
		{
			if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueR==pivotPip) 
			{
				dir = TILE_DIRECTION.DOWN;
			}
			else if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueL==pivotPip) 
			{
				dir = TILE_DIRECTION.UP;
			}
			alt = TILE_DIRECTION.LEFT;
		}
		else if (pivotObj.GetComponent<TileControl>().direction == TILE_DIRECTION.LEFT) 
		{
			if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueR==pivotPip) 
			{
				dir = TILE_DIRECTION.LEFT;
			}
			else if ((pivotObj.GetComponent(typeof(CTile)) as CTile).valueL==pivotPip) 
			{
				dir = TILE_DIRECTION.RIGHT;
			}
			alt = TILE_DIRECTION.DOWN;
		}
		// isDblPivot tells the pattern whether the end it tests from is a double.
		return TestPatternAt (pivotPos, begin, end, dir, POS, isDblPivot);
	}
	//		----------
	bool TestPatternAt (Vector3 position, int i, int n, TILE_DIRECTION direction, CHAIN_POS POS, bool isDouble) 
	{
 		bool isBlocked = false;
		if (direction == TILE_DIRECTION.UP)
		{
			upPtn.MovePatternAt(position, direction, POS, isDouble);
			if (IsPatternHitting(i, n, upPtn, isDouble)) 
            {
				isBlocked = true;
            }
        }
        else if (direction == TILE_DIRECTION.RIGHT) 
		{
			rightPtn.MovePatternAt(position, direction, POS, isDouble);
			if (IsPatternHitting(i, n, rightPtn, isDouble)) 
            {
				isBlocked = true;
            }
        }
        else if (direction == TILE_DIRECTION.DOWN) 
		{
			downPtn.MovePatternAt(position, direction, POS, isDouble);
			if (IsPatternHitting(i, n, downPtn, isDouble)) 
            {
				isBlocked = true;
            }
        }
        else if (direction == TILE_DIRECTION.LEFT) 
		{
			leftPtn.MovePatternAt(position, direction, POS, isDouble);
			if (IsPatternHitting(i, n, leftPtn, isDouble)) 
            {
				isBlocked = true;
            }
        }
        return isBlocked;
    }
	//		----------
	bool IsPatternHitting (int i, int n, CPattern pattern, bool isDouble) 
	{
		// Feeds every tile rectangle in the half-open range [i, n) to the pattern and ignores each
		// call's result; the answer is whatever IsPatternCleared reports for isDouble from the
		// state the pattern holds after those calls.
		Rect rect;
		for (int k = i; k < n; k++) 
		{
			rect = (tileList[k] as GameObject).GetComponent<TileControl>().GetRect();
			pattern.IntersectsRect(rect);
        }
        return pattern.IsPatternCleared(isDouble);
    }
	//		----------
	virtual public void ReorganizeChain() 
	{
		// Moves the tile parent to local (0, 1, 0) first; tiles are then placed by world position.
		chainDepo.transform.localPosition = Vector3.up;

        // doneRearranging stays false from here until the last tile is placed.
        doneRearranging = false;
        int Index = 0;
        int begin = 0;
        int end = 0;
		int range = 0;
		float step = 0;
		// dirX and dirZ are the tile size along x and z; a straight step is dirZ and a step beside
		// a double is half of each.
		float dirX = GUISettingss.tileSize.x;
		float dirZ = GUISettingss.tileSize.z;
		Vector3 targetPos = Vector3.zero;
		Vector3 targetAngles = Vector3.zero;
		TILE_DIRECTION targetDir = TILE_DIRECTION.NONE;
		bool holdState = false;
		
		int chgDir = 1;
		int flipDir = -1;
		int symCount = 0;
		int asymCount = 0;
		
		// A row holds symTop tiles, 6 unless iSetType is 6, then 4; a column between rows holds
		// asymTop, which is 1 either way.
		int symTop = (GUISettingss.iSetType != 6) ? 6 : 4;
		int asymTop = (GUISettingss.iSetType != 6) ? 1 : 1;
		
		int maxSym = symTop;
		int maxAsym = asymTop;
		
		bool latestSym = true;
		bool holdDbl = false;
		bool holdDotToggle = false;
        
        // chgDir becomes -1, so the half toward the last end first runs toward -x. symCount starts
        // half full because that row begins at the middle tile: with symTop 6 the first row gets
        // three tiles past the middle before it may turn, each later row six.
        chgDir *= flipDir;
        symCount = symTop/2;

		// mid is Count / 2, so 5 tiles give 2 and 4 give 2; the chain must hold at least one tile
		// for tileList[mid].
		int mid = Count /  2;

		// The pip the middle tile shows toward the first end, followed in from initialPip: each
		// tile passes on the half it does not share with the tile before it.
		int midPip = initialPip;
		// Example: initialPip 3, then tiles 3|5 and 5|2 before the middle: 8 - 3 = 5, then 7 - 5 =
		// 2, so midPip is 2.
		for (Index = 0; Index < mid; Index++) 
		{
			midPip = (tileList[Index] as GameObject).GetComponent<CTile>().valueSum - midPip;
		}

		Index = mid;
		// The middle tile sits at the world origin. A double stands UP; a single is turned LEFT
		// when its valueL faces the first end and RIGHT otherwise, and range takes the pip it
		// shows toward the last end.
		if((tileList[Index] as GameObject).GetComponent<CTile>().IsDouble()) 
		{
			targetDir = TILE_DIRECTION.UP;
			range = (tileList[Index] as GameObject).GetComponent<CTile>().valueR;
		}
		else if((tileList[Index] as GameObject).GetComponent<CTile>().valueL == midPip) 
		{
			targetDir = TILE_DIRECTION.LEFT;
			range = (tileList[Index] as GameObject).GetComponent<CTile>().valueR;
		}
		else 
		{
			targetDir = TILE_DIRECTION.RIGHT;
			range = (tileList[Index] as GameObject).GetComponent<CTile>().valueL;
		}
		targetAngles = Helpers.Utilities.ConvertDirectionToAngles(targetDir);
		(tileList[Index] as GameObject).transform.eulerAngles = targetAngles;
		(tileList[Index] as GameObject).transform.position = targetPos;
		(tileList[Index] as GameObject).GetComponent<TileControl>().AsignSelfDirection();

        Index = mid + 1;
        for (; Index < Count; Index++) 
		{
			// Beside a double the gap is half a dirZ plus half a dirX, because the double lies
			// crosswise; otherwise it is a full dirZ. Example: with dirX 1 and dirZ 2, a straight
			// step is 2 and one beside a double 1.5.
			if ((tileList[Index] as GameObject).GetComponent<CTile>().IsDouble() || (tileList[Index-1] as GameObject).GetComponent<CTile>().IsDouble()) 
			{
				step = dirZ / 2 + dirX / 2;
			}
			else 
			{
				step = dirZ;
			}
			
			// A double lies across the line: UP in a row, RIGHT in a column. For a single, the
			// half equal to range faces the previous tile: valueR matching gives RIGHT when the
			// row runs to -x, LEFT when it runs to +x, or UP in a column, and range moves on to
			// the other half.
			if ((tileList[Index] as GameObject).GetComponent<CTile>().IsDouble()) 
			{
				if (latestSym) 
				{
					targetDir = TILE_DIRECTION.UP;
				}
				else 
				{
					targetDir = TILE_DIRECTION.RIGHT;
				}
				range = (tileList[Index] as GameObject).GetComponent<CTile>().valueL;
			}
			else 
			{
				if ((tileList[Index] as GameObject).GetComponent<CTile>().valueR == range) 
				{
					if (latestSym) 
					{
						if (chgDir == -1) 
						{
							targetDir = TILE_DIRECTION.RIGHT;
						}
						else 
						{
							targetDir = TILE_DIRECTION.LEFT;
						}
					}
					else 
					{
						targetDir = TILE_DIRECTION.UP;
					}
					range = (tileList[Index] as GameObject).GetComponent<CTile>().valueL;
				}
				else 
				{
					if (latestSym) 
					{
						if (chgDir == -1) 
						{
							targetDir = TILE_DIRECTION.LEFT;
						}
						else 
						{
							targetDir = TILE_DIRECTION.RIGHT;
						}
					}
					else 
					{
						targetDir = TILE_DIRECTION.DOWN;
					}
					range = (tileList[Index] as GameObject).GetComponent<CTile>().valueR;
				}
			}
			// The first tile after a turn is set at a corner of the previous one: half a dirX
			// along chgDir in x and half a dirX plus half a dirZ toward -z.
			if (holdDbl) 
			{
				targetPos = chgDir * (dirX / 2 * Vector3.right);
				targetPos += -1 * (dirX / 2 + dirZ / 2) * Vector3.forward;
				targetPos += (tileList[Index-1] as GameObject).transform.position;
			}
			else if (latestSym)
			{
				targetPos = chgDir * (step * Vector3.right) + (tileList[Index-1] as GameObject).transform.position;
			}
			else 
			{
				targetPos = -1 * (step * Vector3.forward) + (tileList[Index-1] as GameObject).transform.position;
			}
			targetAngles = Helpers.Utilities.ConvertDirectionToAngles(targetDir);
			(tileList[Index] as GameObject).transform.eulerAngles = targetAngles;
			(tileList[Index] as GameObject).transform.position = targetPos;
			(tileList[Index] as GameObject).GetComponent<TileControl>().AsignSelfDirection();
			if (holdDbl) 
			{
				holdDbl = false;
			}
			// A turn happens only on a single tile, only when a next tile exists and is not a
			// double; otherwise the count keeps rising and the turn waits for the next tile that
			// qualifies. The one-index loop checks just Index + 1.
			if (latestSym) 
			{
				symCount++;
				if (!((tileList[Index] as GameObject).GetComponent<CTile>().IsDouble()) && symCount >= maxSym) 
				{
					if (Index + 1 < Count) 
					{
						holdDotToggle = true;
						begin = Index + 1;
						end = Index + 1 + 1;
						for (; begin < end; begin++) 
						{
							if(((tileList[begin] as GameObject).GetComponent<CTile>().IsDouble()))
							{
								holdDotToggle = false;
								break;
							}							
						}
						// Entering a column resets symCount to 0, so every later row fills from
						// empty.
						if (holdDotToggle) 
						{
							latestSym = false;
							holdDbl = true;
							symCount = 0;
							maxSym = symTop;
						}
					}
				}
			}
			else 
			{
				// A column ends after asymTop tiles on the same conditions, and chgDir flips so
				// the next row runs the opposite way in x.
				asymCount++;
				if (!((tileList[Index] as GameObject).GetComponent<CTile>().IsDouble()) && asymCount >= maxAsym) 
				{
					if (Index+1 < Count) 
					{
						holdDotToggle = true;
						begin = Index+1;
						end = Index+1+1;
						for (; begin < end; begin++) 
						{						
							if(((tileList[begin] as GameObject).GetComponent<CTile>().IsDouble()))
							{
								holdDotToggle = false;
								break;
							}
						}
						if (holdDotToggle) 
						{
							latestSym = true;
							holdDbl = true;
							asymCount = 0;
							maxAsym = asymTop;
							chgDir *= flipDir;
						}
					}
				}
			}
		}

		// The first-end half restarts the row state but begins toward +x, mirroring the other
		// half, from the pip the middle tile shows toward the first end.
		range = midPip;
		chgDir = 1;
		symCount = symTop/2;
		asymCount = 0;
		latestSym = true;
		holdDbl = false;
		Index = mid-1;
		// Walks from mid - 1 down to 0, placing each tile against Index + 1. It mirrors the loop
		// above: valueL matching range gives LEFT for a -x row and RIGHT for +x, range takes the
		// other half, a double takes valueR, and columns grow toward +z.
		for (; Index >= 0; Index--) 
		{
			if ((tileList[Index] as GameObject).GetComponent<CTile>().IsDouble() || (tileList[Index+1] as GameObject).GetComponent<CTile>().IsDouble()) 
			{
				step = dirZ / 2 + dirX / 2;
			}
			else 
			{
				step = dirZ;
			}
			
			if ((tileList[Index] as GameObject).GetComponent<CTile>().IsDouble()) 
			{
				if (latestSym) 
				{
					targetDir = TILE_DIRECTION.UP;
				}
				else 
				{
					targetDir = TILE_DIRECTION.RIGHT;
				}
				range = (tileList[Index] as GameObject).GetComponent<CTile>().valueR;
			}
			else if ((tileList[Index] as GameObject).GetComponent<CTile>().valueL == range) 
			{
				if (latestSym) 
				{
					if (chgDir == -1) 
					{
						targetDir = TILE_DIRECTION.LEFT;
					}
					else 
					{
						targetDir = TILE_DIRECTION.RIGHT;
					}
				}
				else 
				{
					targetDir = TILE_DIRECTION.UP;
				}
				range = (tileList[Index] as GameObject).GetComponent<CTile>().valueR;
			}
			else 
			{
				if (latestSym) 
				{
					if (chgDir == -1) 
					{
						targetDir = TILE_DIRECTION.RIGHT;
					}
					else 
					{
						targetDir = TILE_DIRECTION.LEFT;
					}
				}
				else 
				{
					targetDir = TILE_DIRECTION.DOWN;
				}
				range = (tileList[Index] as GameObject).GetComponent<CTile>().valueL;
			}
			if (holdDbl) 
			{
				targetPos = chgDir * (dirX / 2 * Vector3.right);
				targetPos += 1 * (dirX / 2 + dirZ / 2) * Vector3.forward;
				targetPos += (tileList[Index + 1] as GameObject).transform.position;
			}
			else if (latestSym) 
			{
				targetPos = chgDir * (step * Vector3.right) + (tileList[Index + 1] as GameObject).transform.position;
			}
			else 
			{
				targetPos = 1 * (step * Vector3.forward) + (tileList[Index + 1] as GameObject).transform.position;
			}
			targetAngles = Helpers.Utilities.ConvertDirectionToAngles(targetDir);
			(tileList[Index] as GameObject).transform.eulerAngles = targetAngles;
			(tileList[Index] as GameObject).transform.position = targetPos;
			(tileList[Index] as GameObject).GetComponent<TileControl>().AsignSelfDirection();
			if (holdDbl) 
			{
				holdDbl = false;
			}
			if (latestSym) 
			{
				symCount++;
				if (!((tileList[Index] as GameObject).GetComponent<CTile>().IsDouble()) && symCount >= maxSym) 
				{
					// The next tile on this side is Index - 1, so a turn needs Index to be at
					// least 1.
					if (Index-1 >= 0) 
					{
						holdDotToggle = true;
						begin = Index - 1;
						end = Index - 1 - 1;
						for (; begin > end; begin--) 
						{							
							if(((tileList[begin] as GameObject).GetComponent<CTile>().IsDouble()))
							{
								holdDotToggle = false;
								break;
							}
						}
						if (holdDotToggle) 
						{
							latestSym = false;
							holdDbl = true;
							symCount = 0;
							maxSym = symTop;
						}
					}
				}
			}
			else 
			{
				asymCount++;
				if (!((tileList[Index] as GameObject).GetComponent<CTile>().IsDouble()) && asymCount >= maxAsym) 
				{
					if (Index - 1 >= 0) 
					{
						holdDotToggle = true;
						begin = Index-1;
						end = Index-1-1;
						for (; begin > end; begin--) 
						{
							if (((tileList[begin] as GameObject).GetComponent<CTile>().IsDouble())) 
							{
								holdDotToggle = false;
								break;
							}
						}
						if (holdDotToggle) 
						{
							latestSym = true;
							holdDbl = true;
							asymCount = 0;
							maxAsym = asymTop;
							chgDir *= flipDir;
						}
					}
				}
			}
		}
		// Set only once both halves are placed.
		doneRearranging = true;      
    }
	
	
	//		----------
	virtual public int CountTilesWithPip(int pipVal) 
	{
		// Counts tiles with the pip on either half, scanning the whole list; a double counts once.
		int num = 0;
		foreach (GameObject tileObj in tileList) 
		{
			if (tileObj.GetComponent<CTile>().valueR == pipVal || tileObj.GetComponent<CTile>().valueL == pipVal) 
			{
				num++;
			}
		}		
		return num;
	}
	//		----------
	virtual public void AddTile(GameObject tileObj) 
	{
		// Marks the tile taken, shows it, parents it under chainDepo and appends it without
		// touching initialPip or lastPip, so those must already be right for the new last end.
		tileObj.GetComponent<CTile>().takenFromStack = true;
		tileObj.GetComponent<CTile>().EnableRenderer(true);
		tileObj.transform.parent = chainDepo.transform;
		tileObj.GetComponent<TileControl>().AsignSelfDirection();
		tileObj.GetComponent<TileControl>().FastenTileToBoard();
		tileList.Add(tileObj);
		
		// chainObjs is rewritten from the whole list, so it needs at least tileList.Count slots.
		for (int i = 0; i < tileList.Count; i++) 
		{
			chainObjs[i] = tileList[i] as GameObject;
		}
		
		Count++;
	}
	//		----------
	virtual public void AddTile(GameObject tileObj, Vector3 position, CHAIN_POS posOnChain, bool isFirstTurn) 
	{
		// The tile is placed and parented, then the x and z components of its local rotation
		// quaternion are zeroed one at a time, and it is scaled to 1.
		tileObj.GetComponent<TileControl>().PlaceOnBoardAt(position);
		tileObj.transform.parent = chainDepo.transform;
		Quaternion localRot = tileObj.transform.localRotation;
		localRot.x = 0f;
		tileObj.transform.localRotation = localRot;
		localRot = tileObj.transform.localRotation;
		localRot.z = 0f;
		tileObj.transform.localRotation = localRot;
		tileObj.GetComponent<TileControl>().ScaleTo(1);
		
        // On the first tile the pips come from its direction: UP or RIGHT puts valueL at the first
        // end and valueR at the last, DOWN or LEFT the reverse. Example: a tile with valueL 2 and
        // valueR 5 turned RIGHT gives initialPip 2 and lastPip 5.
        if (isFirstTurn) 
		{
			tileList.Add(tileObj);
			if (tileObj.GetComponent<TileControl>().direction == TILE_DIRECTION.UP || tileObj.GetComponent<TileControl>().direction == TILE_DIRECTION.RIGHT) 
			{
				initialPip = (tileObj.GetComponent(typeof(CTile)) as CTile).valueL;
				lastPip = (tileObj.GetComponent(typeof(CTile)) as CTile).valueR;
			}
			else if (tileObj.GetComponent<TileControl>().direction == TILE_DIRECTION.DOWN || tileObj.GetComponent<TileControl>().direction == TILE_DIRECTION.LEFT) 
			{
				initialPip = (tileObj.GetComponent(typeof(CTile)) as CTile).valueR;
				lastPip = (tileObj.GetComponent(typeof(CTile)) as CTile).valueL;
			}
        }
        else if (Count==1 && ((tileList[0] as GameObject).GetComponent(typeof(CTile)) as CTile).IsDouble()) 
		{
			int matchPip = initialPip;
			int insertIndex = 0;
			int newPip = 0;
			if ((tileObj.GetComponent(typeof(CTile)) as CTile).valueR == matchPip) 
			{
				if (tileObj.GetComponent<TileControl>().direction == TILE_DIRECTION.UP) 
				{
					insertIndex = 0;
				}
				else if (tileObj.GetComponent<TileControl>().direction == TILE_DIRECTION.DOWN) 
				{
					insertIndex = 1;
				}
				else if (tileObj.GetComponent<TileControl>().direction == TILE_DIRECTION.RIGHT) 
				{
					insertIndex = 0;
				}
				else if (tileObj.GetComponent<TileControl>().direction == TILE_DIRECTION.LEFT) 
				{
					insertIndex = 1;
				}
				newPip = (tileObj.GetComponent(typeof(CTile)) as CTile).valueL;
            }
            else if ((tileObj.GetComponent(typeof(CTile)) as CTile).valueL == matchPip) 
			{
				if (tileObj.GetComponent<TileControl>().direction == TILE_DIRECTION.UP) 
				{
					insertIndex = 1;
				}
				else if (tileObj.GetComponent<TileControl>().direction == TILE_DIRECTION.DOWN) 
				{
					insertIndex = 0;
				}
				else if (tileObj.GetComponent<TileControl>().direction == TILE_DIRECTION.RIGHT) 
				{
					insertIndex = 1;
				}
				else if (tileObj.GetComponent<TileControl>().direction == TILE_DIRECTION.LEFT) 
				{
					insertIndex = 0;
				}
				newPip = (tileObj.GetComponent(typeof(CTile)) as CTile).valueR;
			}
			tileList.Insert(insertIndex, tileObj);
			if (insertIndex == 0) 
			{
				initialPip = newPip;
			}
			else 
			{
				lastPip = newPip;
			}
		}
		else if (posOnChain == CHAIN_POS.FIRST) 
		{
			tileList.Insert(0, tileObj);
			if ((tileObj.GetComponent(typeof(CTile)) as CTile).valueR == initialPip) 
			{
				initialPip = (tileObj.GetComponent(typeof(CTile)) as CTile).valueL;
			}
			else 
			{
				initialPip = (tileObj.GetComponent(typeof(CTile)) as CTile).valueR;
			}
        }
        else if (posOnChain == CHAIN_POS.LAST) 
		{
			tileList.Add(tileObj);
			if ((tileObj.GetComponent(typeof(CTile)) as CTile).valueR == lastPip) 
			{
				lastPip = (tileObj.GetComponent(typeof(CTile)) as CTile).valueL;
			}
			else 
			{
				lastPip = (tileObj.GetComponent(typeof(CTile)) as CTile).valueR;
			}
        }
		// chainObjs is rewritten from the list and Count raised on every path through this method.
		for (int i = 0; i < tileList.Count; i++) 
		{
			chainObjs[i] = tileList[i] as GameObject;
		}
		Count++;
	}
	//		-----------
	virtual public MATCH_CASE MatchTile(GameObject gameTileObj, CHAIN_POS POS, bool isBot) 
	{
		// Picks the end tile and its open pip: index 0 with initialPip, or index Count - 1 with
		// lastPip. A human player's tile goes through Match_Case, which may turn it; a bot's goes
		// through Match_CaseAI, which only reads it.
		int pipValue = 0;
		GameObject chainTileObj = null;
		if (POS == CHAIN_POS.FIRST) 
		{
			chainTileObj = tileList[0] as GameObject;
			pipValue = initialPip;
		}
		else if (POS == CHAIN_POS.LAST) 
		{
			chainTileObj = tileList[(Count - 1)] as GameObject;
			pipValue = lastPip;
		}
		if (!isBot) 
		{
			return Match_Case(chainTileObj, gameTileObj, pipValue);
		}
		else 
		{
			return Match_CaseAI(chainTileObj, gameTileObj, pipValue);
		}
	}
	
	/// <summary>
	/// Returns NONE when the tile lies farther than compDistance from the end tile or shows the
	/// open pip on neither half; otherwise it turns the tile with FlipTileTo and names the fit.
	/// </summary>
	MATCH_CASE Match_Case(GameObject chainObj, GameObject gameObj, int pipValue) 
	{
		CTile tileComp = gameObj.GetComponent<CTile>();
		CTile chainTileComp = chainObj.GetComponent<CTile>();
		TileControl tileControl = gameObj.GetComponent<TileControl>();
		TileControl chainTileControl = chainObj.GetComponent<TileControl>();
		if (Vector3.Distance(gameObj.transform.position, chainObj.transform.position) > compDistance) 
		{
			return MATCH_CASE.NONE;
		}
		if (tileComp.valueR != pipValue && tileComp.valueL != pipValue) 
		{
			return MATCH_CASE.NONE;
		}
		// Against a double end, the new tile lies across it. A vertical double compares x: a drop
		// at or left of the double gives L_SAMEAS_CHAINL, a drop to the right R_SAMEAS_CHAINR. A
		// horizontal double compares z: at or below gives L_SAMEAS_CHAINR, above R_SAMEAS_CHAINL.
		// Whether tileComp.row equals the open pip picks which way round the tile lies.
		if (chainTileComp.IsDouble()) 
		{
			if (chainTileControl.direction == TILE_DIRECTION.UP || chainTileControl.direction == TILE_DIRECTION.DOWN) 
			{
				if (chainObj.transform.position.x >= gameObj.transform.position.x) 
				{
					if (tileComp.row == pipValue) 
					{
						tileControl.FlipTileTo(TILE_DIRECTION.RIGHT); 
						return MATCH_CASE.L_SAMEAS_CHAINL;
					}
					tileControl.FlipTileTo(TILE_DIRECTION.LEFT); 
					return MATCH_CASE.L_SAMEAS_CHAINL;
				}
				if (tileComp.row == pipValue) 
				{
					tileControl.FlipTileTo(TILE_DIRECTION.LEFT); 
					return MATCH_CASE.R_SAMEAS_CHAINR;
				}
				tileControl.FlipTileTo(TILE_DIRECTION.RIGHT); 
				return MATCH_CASE.R_SAMEAS_CHAINR;
			}
			if (chainTileControl.direction == TILE_DIRECTION.RIGHT || chainTileControl.direction == TILE_DIRECTION.LEFT) 
			{
				if (chainObj.transform.position.z >= gameObj.transform.position.z) 
				{
					if (tileComp.row == pipValue) 
					{
						tileControl.FlipTileTo(TILE_DIRECTION.UP); 
						return MATCH_CASE.L_SAMEAS_CHAINR;
					}
					tileControl.FlipTileTo(TILE_DIRECTION.DOWN); 
					return MATCH_CASE.L_SAMEAS_CHAINR;
				}
				if (tileComp.row == pipValue) 
				{
					tileControl.FlipTileTo(TILE_DIRECTION.DOWN); 
					return MATCH_CASE.R_SAMEAS_CHAINL;
				}
				tileControl.FlipTileTo(TILE_DIRECTION.UP); 
				return MATCH_CASE.R_SAMEAS_CHAINL;
			} 
		}
		else if (tileComp.IsDouble()) 
		{
			// A double placed against a single end is stood crosswise: UP against a RIGHT or LEFT
			// end, LEFT against an UP or DOWN end. The case name comes from which half of the end
			// tile shows the open pip and which way that tile faces.
			if (chainTileControl.direction == TILE_DIRECTION.RIGHT && chainTileComp.valueR == pipValue || chainTileControl.direction == TILE_DIRECTION.LEFT && chainTileComp.valueL == pipValue) 
			{
				tileControl.FlipTileTo(TILE_DIRECTION.UP); 
				return MATCH_CASE.R_SAMEAS_CHAINR;
			}
			if (chainTileControl.direction == TILE_DIRECTION.RIGHT && chainTileComp.valueL == pipValue || chainTileControl.direction == TILE_DIRECTION.LEFT && chainTileComp.valueR == pipValue) 
			{
				tileControl.FlipTileTo(TILE_DIRECTION.UP); 
				return MATCH_CASE.L_SAMEAS_CHAINL;
			}
			if (chainTileControl.direction == TILE_DIRECTION.UP && chainTileComp.valueR == pipValue || chainTileControl.direction == TILE_DIRECTION.DOWN && chainTileComp.valueL == pipValue) 
			{
				tileControl.FlipTileTo(TILE_DIRECTION.LEFT); 
				return MATCH_CASE.R_SAMEAS_CHAINL;
			}
			if (chainTileControl.direction == TILE_DIRECTION.UP && chainTileComp.valueL == pipValue || chainTileControl.direction == TILE_DIRECTION.DOWN && chainTileComp.valueR == pipValue) 
			{
				tileControl.FlipTileTo(TILE_DIRECTION.LEFT); 
				return MATCH_CASE.L_SAMEAS_CHAINR;
			}
		}
		else if (chainTileControl.direction == TILE_DIRECTION.UP) 
		{
			// Against an UP end, a drop more than distRange to either side in x turns the tile
			// sideways; otherwise it is lined up with the chain. Whether tileComp.row equals the
			// open pip decides which way round. Example: distRange 0.5 and a drop 0.8 left of the
			// end gives LEFT or RIGHT, a drop 0.3 left gives UP or DOWN.
			if ((chainObj.transform.position.x - gameObj.transform.position.x) > chainTileControl.distRange) 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ? TILE_DIRECTION.LEFT : TILE_DIRECTION.RIGHT);
			}
			else if ((gameObj.transform.position.x - chainObj.transform.position.x) > chainTileControl.distRange) 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ? TILE_DIRECTION.RIGHT :  TILE_DIRECTION.LEFT);
			}
			else if (chainTileComp.valueR == pipValue) 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ?  TILE_DIRECTION.UP :  TILE_DIRECTION.DOWN);
			}
			else if (chainTileComp.valueL == pipValue) 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ?  TILE_DIRECTION.DOWN :  TILE_DIRECTION.UP);
			}
			// The case is read from tileControl.direction after the flip; any pairing of row and
			// direction not covered here falls through to NONE at the end.
			if (chainTileComp.valueR == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.DOWN) 
				{
					return MATCH_CASE.EQUAL_R_DOWN_UP;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.UP) 
				{
					if (tileControl.direction == TILE_DIRECTION.DOWN) 
					{
						return MATCH_CASE.EQUAL_R_DOWN_UP;
					}
					return MATCH_CASE.EQUAL_L_DOWN_UP;
				}
			}
			if (chainTileComp.valueL == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.UP) 
				{
					return MATCH_CASE.EQUAL_R_LEFT_RIGHT;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.DOWN) 
				{
					if (tileControl.direction == TILE_DIRECTION.UP) 
					{
						return MATCH_CASE.EQUAL_R_LEFT_RIGHT;
					}
					return MATCH_CASE.EQUAL_L_LEFT_RIGHT;
				}
			}
		}
		else if (chainTileControl.direction == TILE_DIRECTION.DOWN) 
		{
			// A DOWN end uses the same offset tests, with the along-the-chain choices and the case
			// tables swapped between the valueR and valueL branches.
			if ((chainObj.transform.position.x - gameObj.transform.position.x) > chainTileControl.distRange) 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ? TILE_DIRECTION.LEFT : TILE_DIRECTION.RIGHT);
			}
			else if ((gameObj.transform.position.x - chainObj.transform.position.x) > chainTileControl.distRange) 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ? TILE_DIRECTION.RIGHT : TILE_DIRECTION.LEFT);
			}
			else if (chainTileComp.valueR == pipValue) 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ? TILE_DIRECTION.DOWN : TILE_DIRECTION.UP);
			}
			else if (chainTileComp.valueL == pipValue) 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ? TILE_DIRECTION.UP :  TILE_DIRECTION.DOWN);
			}
			if (chainTileComp.valueR == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.UP) 
				{
					return MATCH_CASE.EQUAL_R_LEFT_RIGHT;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.DOWN) 
				{
					if (tileControl.direction == TILE_DIRECTION.UP) 
					{
						return MATCH_CASE.EQUAL_R_LEFT_RIGHT;
					}
					return MATCH_CASE.EQUAL_L_LEFT_RIGHT;
				}
			}
			if (chainTileComp.valueL == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.DOWN) 
				{
					return MATCH_CASE.EQUAL_R_DOWN_UP;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.UP) 
				{
					if (tileControl.direction == TILE_DIRECTION.DOWN) 
					{
						return MATCH_CASE.EQUAL_R_DOWN_UP;
					}
					return MATCH_CASE.EQUAL_L_DOWN_UP;
				}
			}
		}
		else if (chainTileControl.direction == TILE_DIRECTION.RIGHT) 
		{
			// A horizontal end measures the sideways offset in z instead of x, and its cases are
			// the DOUBLE_DOWN names.
			if ((chainObj.transform.position.z - gameObj.transform.position.z) > chainTileControl.distRange) 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ? TILE_DIRECTION.DOWN :  TILE_DIRECTION.UP);
			}
			else if ((gameObj.transform.position.z - chainObj.transform.position.z) > chainTileControl.distRange) 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ? TILE_DIRECTION.UP :  TILE_DIRECTION.DOWN);
			}
			else if (chainTileComp.valueR == pipValue) 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ? TILE_DIRECTION.RIGHT :  TILE_DIRECTION.LEFT);
			}
			else if (chainTileComp.valueL == pipValue) 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ? TILE_DIRECTION.LEFT :  TILE_DIRECTION.RIGHT);
			}
			if (chainTileComp.valueR == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.LEFT) 
				{
					return MATCH_CASE.DOUBLE_DOWN_L_UP;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.RIGHT) 
				{
					if (tileControl.direction == TILE_DIRECTION.LEFT) 
					{
						return MATCH_CASE.DOUBLE_DOWN_L_UP;
					}
					return MATCH_CASE.DOUBLE_DOWN_R_UP;
				}
			}
			if (chainTileComp.valueL == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.RIGHT) 
				{
					return MATCH_CASE.DOUBLE_DOWN_L_LEFT;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.LEFT) 
				{
					if (tileControl.direction == TILE_DIRECTION.RIGHT) 
					{
						return MATCH_CASE.DOUBLE_DOWN_L_LEFT;
					}
					return MATCH_CASE.DOUBLE_DOWN_R_LEFT;
				}
			}
		}
		else if (chainTileControl.direction == TILE_DIRECTION.LEFT) 
		{
			if ((chainObj.transform.position.z - gameObj.transform.position.z) > chainTileControl.distRange) 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ?  TILE_DIRECTION.DOWN :  TILE_DIRECTION.UP);
			}
			else if ((gameObj.transform.position.z - chainObj.transform.position.z) > chainTileControl.distRange) 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ? TILE_DIRECTION.UP :  TILE_DIRECTION.DOWN);
			}
			else if (chainTileComp.row == pipValue) 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ?  TILE_DIRECTION.LEFT :  TILE_DIRECTION.RIGHT);
			}
			else 
			{
				tileControl.FlipTileTo((tileComp.row != pipValue) ?  TILE_DIRECTION.RIGHT :  TILE_DIRECTION.LEFT);
			}
			if (chainTileComp.valueR == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.RIGHT) 
				{
					return MATCH_CASE.DOUBLE_DOWN_L_LEFT;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.LEFT) 
				{
					if (tileControl.direction == TILE_DIRECTION.RIGHT) 
					{
						return MATCH_CASE.DOUBLE_DOWN_L_LEFT;
					}
					return MATCH_CASE.DOUBLE_DOWN_R_LEFT;
				}
			}
			if (chainTileComp.valueL == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.LEFT) 
				{
					return MATCH_CASE.DOUBLE_DOWN_L_UP;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.RIGHT) 
				{
					if (tileControl.direction == TILE_DIRECTION.LEFT) 
					{
						return MATCH_CASE.DOUBLE_DOWN_L_UP;
					}
					return MATCH_CASE.DOUBLE_DOWN_R_UP;
				}
			}
		}
		return MATCH_CASE.NONE;
	}
	
	/// <summary>
	/// Uses the same tables as Match_Case but with no distance check and no turning: the bot's tile
	/// must already face the direction it will be laid in, and the case is read straight from that
	/// direction.
	/// </summary>
	MATCH_CASE Match_CaseAI(GameObject chainObj, GameObject gameObj, int pipValue) 
	{
		CTile tileComp = gameObj.GetComponent<CTile>();
		CTile chainTileComp = chainObj.GetComponent<CTile>();
		TileControl tileControl = gameObj.GetComponent<TileControl>();
		TileControl chainTileControl = chainObj.GetComponent<TileControl>();
		if (tileComp.valueR != pipValue && tileComp.valueL != pipValue) return MATCH_CASE.NONE;
		if (chainTileComp.IsDouble()) 
		{
			// Against a vertical double the tile must face LEFT or RIGHT, against a horizontal one
			// UP or DOWN; any other direction returns NONE. Example: a tile facing LEFT whose row
			// equals the open pip gives R_SAMEAS_CHAINR.
			if (chainTileControl.direction == TILE_DIRECTION.UP || chainTileControl.direction == TILE_DIRECTION.DOWN) 
			{
				if (tileControl.direction == TILE_DIRECTION.LEFT && tileComp.row == pipValue || tileControl.direction == TILE_DIRECTION.RIGHT && tileComp.row != pipValue) 
				{
					return MATCH_CASE.R_SAMEAS_CHAINR;
				}
				if (tileControl.direction == TILE_DIRECTION.RIGHT && tileComp.row == pipValue || tileControl.direction == TILE_DIRECTION.LEFT && tileComp.row != pipValue) 
				{
					return MATCH_CASE.L_SAMEAS_CHAINL;
				}
				return MATCH_CASE.NONE;
			}
			if (chainTileControl.direction == TILE_DIRECTION.RIGHT || chainTileControl.direction == TILE_DIRECTION.LEFT) 
			{
				if (tileControl.direction == TILE_DIRECTION.DOWN && tileComp.row == pipValue || tileControl.direction == TILE_DIRECTION.UP && tileComp.row != pipValue) 
				{
					return MATCH_CASE.R_SAMEAS_CHAINL;
				}
				if (tileControl.direction == TILE_DIRECTION.UP && tileComp.row == pipValue || tileControl.direction == TILE_DIRECTION.DOWN && tileComp.row != pipValue) 
				{
					return MATCH_CASE.L_SAMEAS_CHAINR;
				}
				return MATCH_CASE.NONE;
			}
		}
		else if (tileComp.IsDouble()) 
		{
			// A double must face across the end tile: UP or DOWN against a RIGHT or LEFT end,
			// RIGHT or LEFT against an UP or DOWN end; anything else falls through to NONE.
			if (tileControl.direction == TILE_DIRECTION.UP || tileControl.direction == TILE_DIRECTION.DOWN) 
			{
				if (chainTileControl.direction == TILE_DIRECTION.RIGHT && chainTileComp.valueR == pipValue || chainTileControl.direction == TILE_DIRECTION.LEFT && chainTileComp.valueL == pipValue) 
				{
					return MATCH_CASE.R_SAMEAS_CHAINR;
				}
				if (chainTileControl.direction == TILE_DIRECTION.RIGHT && chainTileComp.valueL == pipValue || chainTileControl.direction == TILE_DIRECTION.LEFT && chainTileComp.valueR == pipValue) 
				{
					return MATCH_CASE.L_SAMEAS_CHAINL;
				}
			}
			if (tileControl.direction == TILE_DIRECTION.RIGHT || tileControl.direction == TILE_DIRECTION.LEFT) 
			{
				if (chainTileControl.direction == TILE_DIRECTION.UP && chainTileComp.valueR == pipValue || chainTileControl.direction == TILE_DIRECTION.DOWN && chainTileComp.valueL == pipValue) 
				{
					return MATCH_CASE.R_SAMEAS_CHAINL;
				}
				if (chainTileControl.direction == TILE_DIRECTION.UP && chainTileComp.valueL == pipValue || chainTileControl.direction == TILE_DIRECTION.DOWN && tileComp.valueR == pipValue) 
				{
					return MATCH_CASE.L_SAMEAS_CHAINR;
				}
			}
		}
		else if (chainTileControl.direction == TILE_DIRECTION.UP) 
		{
			// Single against single uses the same tables Match_Case applies after its flip.
			if (chainTileComp.valueR == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.DOWN) 
				{
					return MATCH_CASE.EQUAL_R_DOWN_UP;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.UP) 
				{
					if (tileControl.direction == TILE_DIRECTION.DOWN) 
					{
						return MATCH_CASE.EQUAL_R_DOWN_UP;
					}
					return MATCH_CASE.EQUAL_L_DOWN_UP;
				}
			}
			if (chainTileComp.valueL == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.UP) 
				{
					return MATCH_CASE.EQUAL_R_LEFT_RIGHT;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.DOWN) 
				{
					if (tileControl.direction == TILE_DIRECTION.UP) 
					{
						return MATCH_CASE.EQUAL_R_LEFT_RIGHT;
					}
					return MATCH_CASE.EQUAL_L_LEFT_RIGHT;
				}
			}
		}
		else if (chainTileControl.direction == TILE_DIRECTION.DOWN) 
		{
			if (chainTileComp.valueR == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.UP) 
				{
					return MATCH_CASE.EQUAL_R_LEFT_RIGHT;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.DOWN) 
				{
					if (tileControl.direction == TILE_DIRECTION.UP) 
					{
						return MATCH_CASE.EQUAL_R_LEFT_RIGHT;
					}
					return MATCH_CASE.EQUAL_L_LEFT_RIGHT;
				}
			}
			if (chainTileComp.valueL == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.DOWN) 
				{
					return MATCH_CASE.EQUAL_R_DOWN_UP;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.UP) 
				{
					if (tileControl.direction == TILE_DIRECTION.DOWN) 
					{
						return MATCH_CASE.EQUAL_R_DOWN_UP;
					}
					return MATCH_CASE.EQUAL_L_DOWN_UP;
				}
			}
		}
		else if (chainTileControl.direction == TILE_DIRECTION.RIGHT) 
		{
			if (chainTileComp.valueR == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.LEFT) 
				{
					return MATCH_CASE.DOUBLE_DOWN_L_UP;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.RIGHT) 
				{
					if (tileControl.direction == TILE_DIRECTION.LEFT) 
					{
						return MATCH_CASE.DOUBLE_DOWN_L_UP;
					}
					return MATCH_CASE.DOUBLE_DOWN_R_UP;
				}
			}
			if (chainTileComp.valueL == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.RIGHT) 
				{
					return MATCH_CASE.DOUBLE_DOWN_L_LEFT;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.LEFT) 
				{
					if (tileControl.direction == TILE_DIRECTION.RIGHT) 
					{
						return MATCH_CASE.DOUBLE_DOWN_L_LEFT;
					}
					return MATCH_CASE.DOUBLE_DOWN_R_LEFT;
				}
			}
		}
		else if (chainTileControl.direction == TILE_DIRECTION.LEFT) 
		{
			if (chainTileComp.valueR == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.RIGHT) 
				{
					return MATCH_CASE.DOUBLE_DOWN_L_LEFT;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.LEFT) 
				{
					if (tileControl.direction == TILE_DIRECTION.RIGHT) 
					{
						return MATCH_CASE.DOUBLE_DOWN_L_LEFT;
					}
					return MATCH_CASE.DOUBLE_DOWN_R_LEFT;
				}
			}
			if (chainTileComp.valueL == pipValue) 
			{
				if (tileComp.row != pipValue && tileControl.direction != TILE_DIRECTION.LEFT) 
				{
					return MATCH_CASE.DOUBLE_DOWN_L_UP;
				}
				if (tileComp.row == pipValue && tileControl.direction != TILE_DIRECTION.RIGHT) 
				{
					if (tileControl.direction == TILE_DIRECTION.LEFT) 
					{
						return MATCH_CASE.DOUBLE_DOWN_L_UP;
					}
					return MATCH_CASE.DOUBLE_DOWN_R_UP;
				}
			}
		}
		return MATCH_CASE.NONE;
	}
}
