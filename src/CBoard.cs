using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CBoard : MonoBehaviour
{
	public GameObject tilePrefab;	
	public GameObject stackPrefab;
	public GameObject[] tileObjs;
	
	public int tableWidth 	= 80;
	public int tableHeight 	= 60;

	[HideInInspector]
	public Rect tableArea;
	
	[HideInInspector]
	public Rect playArea;
	public float ratioPlayToTableAreas	= 0.6f;
	public bool showTiles = false;	
	public Vector2 stackPosOffset = Vector2.zero;
	public bool isFirstTurn = true;
	public CIndicators indicators;
	public CChain Chain;
	
	[HideInInspector]
	public Vector2 firstPairOfValues = Vector2.zero; //values of the first domino put on playing area
	
	private Vector3 tileSize =	Vector3.zero;
	private GameObject stack;
	private Vector3 stackPos = Vector3.zero;
	private CHAIN_POS cntChainPos = CHAIN_POS.FIRST; //CurrentChainPosition
	private TILE_DIRECTION cntTileDirection;
	private TILE_DIRECTION initDirection;
	private TILE_DIRECTION endDirection;
	
	public virtual void SetCurrentChainPos( CHAIN_POS POS)
	{
		cntChainPos = POS;
	}
	
	//debug draw
	List<Vector3> _offsetList = new List<Vector3>();
	bool[] isInvalid = new bool[2];
	
	public virtual void Update()
	{
		Helpers.Utilities.DebugDrawRect(tableArea, Color.green, 0);
		Helpers.Utilities.DebugDrawRect(playArea, Color.green, 0);
	}
	
	//create size	
	public virtual void CreateBoardSize()
	{
		tableArea.width 	= tableWidth;
		tableArea.height	= tableHeight;
		// The center is set after the size because resizing keeps the min corner. With 80 by 60
		// this gives xMin -40 and yMin -30.
		tableArea.center	= Vector2.zero;
		
		// With ratio 0.6 the default 80 by 60 table gives a 48 by 36 play area.
		playArea.width		= Mathf.Round(tableArea.width * 	ratioPlayToTableAreas);
		playArea.height		= Mathf.Round(tableArea.height *	ratioPlayToTableAreas);
		playArea.center		= Vector2.zero;
	}
	
	public virtual void EnlargeBoard(bool fromSides)
	{
		//ratio
		float tmpW = tableWidth;
		float tmpH = tableHeight;
		// The aspect ratio is kept. With 80 by 60 and tileSize.z of 1, enlargeBy is 90; from the
		// sides W becomes 170 and H 127.5, which rounds to 128. GUISettingss.tileSize is set in
		// CreateTileSet; before that z is 0 and enlargeBy is 60.
		float ratio = tmpW / tmpH;
		
		//amount to enlarge
		float enlargeBy = (GUISettingss.tileSize.z + 2) * 30;
		
		if (fromSides)
		{
			tmpW += enlargeBy;
			tmpH = tmpW / ratio;
		} else
		{
			tmpH += enlargeBy;
			tmpW = tmpH * ratio;
		}
		
		//update values
		tableWidth = Mathf.RoundToInt(tmpW);
		tableHeight = Mathf.RoundToInt(tmpH);
		
		CreateBoardSize();
	}
	
	//board area	
	//tileset	
	public virtual void CreateTileSet( int setSize)
	{
		tileObjs = new GameObject[ setSize];
		
		GameObject tmpGO = null;
		
		Vector3 pos = tilePrefab.transform.position;
		
		GUISettingss.tileSize = Helpers.GameObjData.GetSizeOf(tilePrefab);
		// CreateIndicators and EnlargeBoard read this size, so CreateTileSet must run before them.
		tileSize = GUISettingss.tileSize;		
		
		//create n tiles
		int rightPipID = -1;
		// There is one row per right value r, holding left values 0..r, so each pair is created
		// once with l <= r. Tiles are laid in a triangle with l along x and r along z.
		for(int r = 0; r < GUISettingss.iSetType+1; r++)
		{
			if(r < 2) rightPipID ++;
			else rightPipID += r;
			
			for( int l = 0; l < r+1; l++)
			{
				pos = new Vector3( l * tileSize.x, pos.y, r * tileSize.z);
				tmpGO =(GameObject)Instantiate(tilePrefab, pos, Quaternion.identity);
				
				(tmpGO.GetComponent(typeof(CTile)) as CTile).SetValues( l, r);
				tmpGO.name = GUISettingss.strTileName;		
				tmpGO.transform.parent = transform;
				
				// rightPipID steps through 0, 1, 3, 6, 10, so row r starts at index r*(r+1)/2 and
				// tile (l, r) goes at that index plus l. For iSetType 6 this fills indices 0 to
				// 27, so setSize must be at least (iSetType+1)*(iSetType+2)/2 or the store throws.
				tileObjs[ rightPipID + l] = tmpGO;
			}
		}
		
		//after creating, set visiblity
		ShowTiles( showTiles);	
	}
	
	//chain
	public virtual void CreateChain( int setSize)
	{
		Chain.Create(setSize);
		Chain.CreatePatterns();
	}
	
	//stack
	public virtual void CreateStack()
	{
		// The stack sits at the table's +x, -z corner. stackPosOffset.y is applied along z.
		stackPos = new Vector3(tableArea.width / 2, stackPrefab.transform.position.y, (-tableArea.height / 2))
									+ new Vector3(stackPosOffset.x, 0, stackPosOffset.y);
	
		stack = (GameObject) Instantiate(stackPrefab, stackPos, Quaternion.identity);
		stack.transform.renderer.material = DominoAssets.tileMaterial;
		stack.name = "Stack";
		stack.transform.eulerAngles = new Vector3(0, 90, 180); 
		stack.transform.parent = GameObject.Find("Players").transform;
		
		//set shadow off
		stack.renderer.castShadows = false;

		//set some position, designed already for most possible screen resolutions
		float XPos = stack.transform.localPosition.z + 10;
		// These nudges move the stack within its "Players" parent. stackPos then takes the stack's
		// place in that parent, which IsInsideStackArea tests against.
		Vector3 localPos = stack.transform.localPosition;
		localPos.z = XPos;
		stack.transform.localPosition = localPos;
		
		//raise position up of stack on the free version
		if(!GUIAbout.unlocked)
		{
			XPos = stack.transform.localPosition.z + 8;
			localPos = stack.transform.localPosition;
			localPos.z = XPos;
			stack.transform.localPosition = localPos;
		}
		stackPos = stack.transform.localPosition;
	}
	
	//indicators
	public virtual void CreateIndicators()
	{
		// InitIndicators needs tileSize, so this must follow CreateTileSet.
		indicators = GetComponent(typeof(CIndicators)) as CIndicators; //init arrows
		
		//give tile size to create planes there
		indicators.InitIndicators(tileSize);
	}
	
	//add a tile in front of the first or last tiles respectively
	public virtual void PlaceTile(GameObject tileObj) 
	{
		Vector3 indicatorPos = Vector3.zero;
		
		// The opening tile stays where it was dropped, with y zeroed.
		if(isFirstTurn)
		{
			indicatorPos = new Vector3(tileObj.transform.position.x, 0, tileObj.transform.position.z); //to not use real y of tile, use 0
		}
		else if(cntChainPos == CHAIN_POS.FIRST)
		{
			// The tile is flipped to the direction recorded when the indicator for this end was
			// shown.
			indicatorPos = indicators.InitialChain.transform.position;
			(tileObj.GetComponent(typeof(TileControl)) as TileControl).FlipTile( initDirection);
		} else if(cntChainPos == CHAIN_POS.LAST)
		{
			indicatorPos = indicators.EndChain.transform.position;
			(tileObj.GetComponent(typeof(TileControl)) as TileControl).FlipTile( endDirection);
		}
		
		indicatorPos.y = 0;
		
		Chain.AddTile(tileObj, indicatorPos, cntChainPos, isFirstTurn);
		
		//in the end hide arrows
		HideIndicators();
		
		// Cleared only after AddTile, which needs the first-turn flag.
		if(isFirstTurn) isFirstTurn = false; //off first turn
	}
	
	/// <summary>
	/// The tile's own position is used, and the chain end comes from cntChainPos, so that must be
	/// set beforehand through SetCurrentChainPos.
	/// </summary>
	public virtual void PlaceBotPlayerTile(GameObject tileObj)
	{
		//add tile directely to chain
		Chain.AddTile( tileObj, tileObj.transform.position, cntChainPos, isFirstTurn);
		
		if(isFirstTurn) isFirstTurn = false;
	}
	
	//////////////////////IndicatorsRelated
	//main function, checks's each case for offset
	public virtual void CheckObjArea(GameObject tileObj)
	{
		if( isFirstTurn) //only need to check 1st tile and show the arrows
		{
			if( (tileObj.GetComponent(typeof(CTile)) as CTile).valuePair == firstPairOfValues)
			{
				indicators.MoveBigFirstAt(Vector3.zero);
				indicators.ShowBigFirst();
			}
		}
		else
		{
			//hide chain tile arrows if tile direction changes
			if(cntTileDirection != (tileObj.GetComponent(typeof(TileControl)) as TileControl).direction) 
				HideIndicators();			
			
			//i have to check if it is higer so not to test when is just is on chain area, or directely on a tile
			if( tileObj.transform.position.y < 5.5f )
			{
				//calc distance to find which tile is closer
				if(Chain.GetFirstTile().transform == Chain.GetEndTile().transform) 
				{
					//for single domino
					Analyse_TileObj_At_Pos(tileObj, CHAIN_POS.FIRST);
					// For a single-tile chain both ends are tried. The LAST call runs second and,
					// when it finds an offset, hides the initial indicator, so LAST wins when both
					// ends fit.
					Analyse_TileObj_At_Pos(tileObj, CHAIN_POS.LAST);
				}
				else if(Vector3.Distance(Chain.GetFirstTile().transform.position, tileObj.transform.position) <= Vector3.Distance(Chain.GetEndTile().transform.position, tileObj.transform.position))
				{
					// Ties in distance go to the initial end.
					Analyse_TileObj_At_Pos(tileObj, CHAIN_POS.FIRST);
				}
				else
				{
					Analyse_TileObj_At_Pos(tileObj, CHAIN_POS.LAST);
				}
			} 
			else 
			{
				// Reached when the tile is held at 5.5 or higher in y. Hints stay hidden until it
				// is lowered.
				HideIndicators();			
			}
		}
	}
	
	private void Analyse_TileObj_At_Pos(GameObject tileObj, CHAIN_POS POS)
	{
		/////////////////////////////////////////////////////////////////////////
		//get pos offset

		Vector3 offsetPos = Get_Indicator_Offset( _offsetList, POS, tileObj); //get the offset of the tile
		
		//set into draw position
		Vector3 chainTilePos = Vector3.zero; //pos ofleft or right tile
		Color colorLines = new Color();
		
		if(offsetPos != Vector3.zero)
		{
			////set TileDirection, to hide / show arrows accordingly
			cntTileDirection = (tileObj.GetComponent(typeof(TileControl)) as TileControl).direction;
			indicators.SetDirection(cntTileDirection, POS);
			
			////INITIAL POS case
			if(POS == CHAIN_POS.FIRST)
			{
				chainTilePos = Chain.GetFirstTile().transform.position;
				indicators.MoveInitialAt(chainTilePos + offsetPos);
				
				colorLines = Color.red;
				
				// PlaceTile flips the tile to this stored direction.
				initDirection = (tileObj.GetComponent(typeof(TileControl)) as TileControl).direction; //set direction for indicator
			
				if(Tile_Match_Cnt_Area(tileObj, indicators.GetInitialRect()))
				{
					indicators.ShowInitial();
				}
				else
					indicators.HideInitial();
				
				indicators.HideEnd();
			}
			////END POS case
			else
			{
				chainTilePos = Chain.GetEndTile().transform.position;
				indicators.MoveEndAt(chainTilePos + offsetPos);
				
				colorLines = Color.blue;
				
				endDirection = (tileObj.GetComponent(typeof(TileControl)) as TileControl).direction; //set direction for indicator
				
				if(Tile_Match_Cnt_Area(tileObj, indicators.GetEndRect()))
				{
					indicators.ShowEnd();
				}
				else
					indicators.HideEnd();
					
				indicators.HideInitial();
			}
			
			//draw - debug only
			Helpers.Utilities.DebugDrawLine(chainTilePos, (chainTilePos + offsetPos), colorLines);
		}
		
		////////////////////////////////////////////////////////////////////////
	}

	
	/////////////////////////////
	//get an offset relative to the chain position
	/////////////////////////////
	private Vector3 Get_Indicator_Offset(List<Vector3> offsetList, CHAIN_POS POS, GameObject tileObj)
	{
		Vector3 offsetPos = Vector3.zero;
		Vector3 offsetChoosen = Vector3.zero;
		
		//get tile pos on chain
		Vector3 chainTilePos = (POS == CHAIN_POS.FIRST)?
									Chain.GetFirstTile().transform.position :
									Chain.GetEndTile().transform.position;
									
		//get distances of all tiles
		float closestDistTileObjToOffset = 0;
		MATCH_CASE m_case = Chain.MatchTile(tileObj, POS, false);
		TILE_DIRECTION tileDIR = (tileObj.GetComponent(typeof(TileControl)) as TileControl).direction;
		bool isDouble = (tileObj.GetComponent(typeof(CTile)) as CTile).IsDouble();
		if(GUISettingss.showCasesLog) Debug.Log("CASE of "+POS.ToString()+" = "+m_case.ToString());
		
		offsetList.Clear();
		
		/////FILL THE OFFSET LIST///////////////////		
		Set_Indicator_Offset_List(m_case, offsetList, tileDIR);
		
		
		///FILTER OFFSET LIST BETWEEN LOOPS//////	
		Filter_Offset_List(offsetList, POS, tileDIR, isDouble);
		
		
		/////////FIND THE OFFSET WITH OBJECT IN IT /////////		
		Rect tileRect = new Rect();
		
		// isInvalid[0] tracks the initial end and isInvalid[1] the end. Tile_Match_Cnt_Area
		// refuses every match only while both are flagged, so one end with no match does not block
		// the other.
		int index = (POS == CHAIN_POS.FIRST)? 0 : 1; //just to turn off invalid chances
		isInvalid[index] = false;
		
		if(m_case == MATCH_CASE.NONE)
		{
			isInvalid[index] = true;
			return Vector3.zero;
		}
		
		if(offsetList.Count > 0)
		{
			offsetChoosen = offsetList[0];
			closestDistTileObjToOffset = Vector3.Distance(chainTilePos + offsetChoosen, tileObj.transform.position);
		}
		
		for(int i = 0; i < offsetList.Count; i++)
		{
			offsetPos = offsetList[i];
			
			//get the indicator pos //if tile is flipped, it has to get rotated 90' in Y axis
			tileRect = Helpers.GameObjData.GetTileRect((chainTilePos + offsetPos), tileSize, tileDIR, true);
			
			///////////final check on arrow if hitted some tile
			if(Tile_Match_Cnt_Area(tileObj, tileRect))
			{				
				//set chain position if there's a match
				cntChainPos = POS;
				
				break;
			}
		}
		
		// When a candidate hits, the loop breaks and this is the matching offset. When none hits,
		// it is the last candidate tried. With an empty list it stays zero, which
		// Analyse_TileObj_At_Pos reads as nothing to show.
		return offsetPos;
		
		/////////////////////////////////////////////////////////
		//END OF KEY METHOD
		/////////////////////////////////////////////////////////
	}
	
	///////////////////////////////
	//depends on the chain case, sets the left or right pips available on the indicator area
	public virtual void Set_Indicator_Offset_List(MATCH_CASE m_case, List<Vector3> offsetList, TILE_DIRECTION dir)
	{
		//main 4 cases
		if(m_case == MATCH_CASE.R_SAMEAS_CHAINR)
			offsetList.Add(new Vector3(tileSize.x/2 + tileSize.z/2, 0, 0));  
		else if (m_case == MATCH_CASE.L_SAMEAS_CHAINL)
			offsetList.Add(new Vector3(- (tileSize.x/2 + tileSize.z/2), 0, 0)); 
		else if (m_case == MATCH_CASE.R_SAMEAS_CHAINL)
			offsetList.Add(new Vector3(0, 0, tileSize.x/2 + tileSize.z/2));  
		else if (m_case == MATCH_CASE.L_SAMEAS_CHAINR)
			offsetList.Add(new Vector3(0, 0, - (tileSize.x/2 + tileSize.z/2)));  
			
		
		
		//NORMAL UNEQUAL TILES
		/////////////////////EQUAL RIGHT CASES
		
		//if tile is up or down
		if(m_case == MATCH_CASE.EQUAL_R_DOWN_UP)
		{		
			// Offsets are appended, so the list must be cleared beforehand. Get_Indicator_Offset
			// tests them in the order added and keeps the first hit. A shift of x/2 + z/2 is the
			// sum of two half-sizes: with x 2 and z 1 it is 1.5, so a rect of half-extent x/2 and
			// one of half-extent z/2 on that axis just touch.
			if(dir == TILE_DIRECTION.DOWN || dir == TILE_DIRECTION.UP)
			{
				//go side
				offsetList.Add(new Vector3(0, 0, tileSize.z));	
			}
			if(dir == TILE_DIRECTION.LEFT) 
			{
				//go on chain top left
				offsetList.Add(new Vector3(-(tileSize.x/2 + tileSize.z/2), 0, tileSize.x/2));
				
				//go on the top
				offsetList.Add(new Vector3(-(tileSize.x/2), 0, tileSize.z/2 + tileSize.x/2));
			}
			
			if(dir == TILE_DIRECTION.RIGHT) 
			{
				//go on chain top right
				offsetList.Add(new Vector3(tileSize.x/2 + tileSize.z/2, 0, tileSize.x/2));
				
				//go on the top
				offsetList.Add(new Vector3(tileSize.x/2, 0, tileSize.z/2 + tileSize.x/2));
			}
		}
		else if(m_case == MATCH_CASE.EQUAL_L_DOWN_UP)
		{
			
			if(dir == TILE_DIRECTION.DOWN || dir == TILE_DIRECTION.UP )
			{
				//go side
				offsetList.Add(new Vector3(0, 0, tileSize.z));			
			}
			
			if(dir == TILE_DIRECTION.LEFT) 
			{
				//go on chain top right
				offsetList.Add(new Vector3(tileSize.x/2 + tileSize.z/2, 0, tileSize.x/2));
				
				//go on the top
				offsetList.Add(new Vector3(tileSize.x/2, 0, tileSize.z/2 + tileSize.x/2));
			}
			
			if(dir == TILE_DIRECTION.RIGHT) 
			{
				//go on chain top left
				offsetList.Add(new Vector3(-(tileSize.x/2 + tileSize.z/2), 0, tileSize.x/2));
				
				//go on the top
				offsetList.Add(new Vector3(-(tileSize.x/2), 0, tileSize.z/2 + tileSize.x/2));
			}
			
		} 
		
		/////EQUAL LEFT CASES
		else if(m_case == MATCH_CASE.EQUAL_R_LEFT_RIGHT)
		{
			if(dir == TILE_DIRECTION.DOWN || dir == TILE_DIRECTION.UP)
			{
				//go side
				offsetList.Add(new Vector3(0, 0, -tileSize.z));			
			}
			
			if(dir == TILE_DIRECTION.LEFT) 
			{
				//go on chain top left
				offsetList.Add(new Vector3(-(tileSize.x/2 + tileSize.z/2), 0, -(tileSize.x/2)));
				
				//go on the top
				offsetList.Add(new Vector3(-(tileSize.x/2), 0, -(tileSize.z/2 + tileSize.x/2)));
			}
			
			if(dir == TILE_DIRECTION.RIGHT) 
			{
				//go on chain top right
				offsetList.Add(new Vector3(tileSize.x/2 + tileSize.z/2, 0, -(tileSize.x/2)));
				
				//go on the top
				offsetList.Add(new Vector3(tileSize.x/2, 0, -(tileSize.z/2 + tileSize.x/2)));
			}
			
		}
		else if(m_case == MATCH_CASE.EQUAL_L_LEFT_RIGHT)
		{
			if(dir == TILE_DIRECTION.DOWN || dir == TILE_DIRECTION.UP)
			{
				//go side
				offsetList.Add(new Vector3(0, 0, -tileSize.z));			
			}
			
			if(dir == TILE_DIRECTION.LEFT) 
			{
				//go on chain top right
				offsetList.Add(new Vector3(tileSize.x/2 + tileSize.z/2, 0, -(tileSize.x/2)));
				
				//go on the top
				offsetList.Add(new Vector3(tileSize.x/2, 0, -(tileSize.z/2 + tileSize.x/2)));
			}
			
			if(dir == TILE_DIRECTION.RIGHT) 
			{
				//go on chain top left
				offsetList.Add(new Vector3(-(tileSize.x/2 + tileSize.z/2), 0, -(tileSize.x/2)));
				
				//go on the top
				offsetList.Add(new Vector3(-(tileSize.x/2), 0, -(tileSize.z/2 + tileSize.x/2)));
			}
			
		} 
		
		
		
		
		
		/////////NORMAL DOUBLE CASES
		else if(m_case == MATCH_CASE.DOUBLE_DOWN_R_UP)
		{
			
			if(dir == TILE_DIRECTION.UP)
			{
				//go on chain top left
				offsetList.Add(new Vector3(tileSize.x/2, 0, -(tileSize.x/2 + tileSize.z/2)));
				
				//go on the top
				offsetList.Add(new Vector3(tileSize.z/2 + tileSize.x/2, 0, -(tileSize.x/2)));
			}
			if(dir == TILE_DIRECTION.DOWN)
			{
				//go on chain top right
				offsetList.Add(new Vector3(tileSize.x/2, 0, tileSize.x/2 + tileSize.z/2));
				
				//go on the top
				offsetList.Add(new Vector3(tileSize.z/2 + tileSize.x/2, 0, tileSize.x/2));
			}
			
			if(dir == TILE_DIRECTION.LEFT || dir == TILE_DIRECTION.RIGHT) 
			{
				//go side
				offsetList.Add(new Vector3(tileSize.z, 0, 0));		
			}
		}
		else if(m_case == MATCH_CASE.DOUBLE_DOWN_L_UP)
		{
			if(dir == TILE_DIRECTION.UP)
			{
				//go on chain top right
				offsetList.Add(new Vector3(tileSize.x/2, 0, (tileSize.x/2 + tileSize.z/2)));
				
				//go on the top
				offsetList.Add(new Vector3(tileSize.z/2 + tileSize.x/2, 0, tileSize.x/2));
			}
			if(dir == TILE_DIRECTION.DOWN)
			{
				//go on chain top left
				offsetList.Add(new Vector3(tileSize.x/2, 0, -(tileSize.x/2 + tileSize.z/2)));
				
				//go on the top
				offsetList.Add(new Vector3(tileSize.z/2 + tileSize.x/2, 0, -(tileSize.x/2)));
			}
			if(dir == TILE_DIRECTION.LEFT || dir == TILE_DIRECTION.RIGHT) 
			{
				//go side
				offsetList.Add(new Vector3(tileSize.z, 0, 0));		
			}
			
		}
		
		else if(m_case == MATCH_CASE.DOUBLE_DOWN_R_LEFT)
		{
			if(dir ==  TILE_DIRECTION.UP)
			{
				//go on chain top leftChain
				offsetList.Add(new Vector3(-(tileSize.x/2), 0, -(tileSize.x/2 + tileSize.z/2)));
				
				//go on the top
				offsetList.Add(new Vector3(-(tileSize.z/2 + tileSize.x/2), 0, -(tileSize.x/2)));
			}
			if(dir == TILE_DIRECTION.DOWN)
			{
				//go on chain top right
				offsetList.Add(new Vector3(-(tileSize.x/2), 0, tileSize.x/2 + tileSize.z/2));
				
				//go on the top
				offsetList.Add(new Vector3(-(tileSize.z/2 + tileSize.x/2), 0, tileSize.x/2));
			}
			if(dir == TILE_DIRECTION.LEFT || dir == TILE_DIRECTION.RIGHT) 
			{
				//go side
				offsetList.Add(new Vector3(-tileSize.z, 0, 0));		
			}
			
		}
	
		else if(m_case == MATCH_CASE.DOUBLE_DOWN_L_LEFT)
		{
			if(dir == TILE_DIRECTION.UP)
			{
				//go on chain top left
				offsetList.Add(new Vector3(-(tileSize.x/2), 0, tileSize.x/2 + tileSize.z/2));
				
				//go on the top
				offsetList.Add(new Vector3(-(tileSize.z/2 + tileSize.x/2), 0, tileSize.x/2));
			}
			if(dir == TILE_DIRECTION.DOWN)
			{
				//go on chain top right
				offsetList.Add(new Vector3(-(tileSize.x/2), 0, -(tileSize.x/2 + tileSize.z/2)));
				
				//go on the top
				offsetList.Add(new Vector3(-(tileSize.z/2 + tileSize.x/2), 0, -(tileSize.x/2)));
			}
			if(dir == TILE_DIRECTION.LEFT || dir == TILE_DIRECTION.RIGHT) 
			{
				//go side chain
				offsetList.Add(new Vector3(-tileSize.z, 0, 0));		
			}
		}
	}
	
	public virtual void Filter_Offset_List(List<Vector3> offsetList, CHAIN_POS POS, TILE_DIRECTION direction, bool isDouble)
	{
		Vector3 offsetPos = Vector3.zero;
		Vector3 chainTilePos = Vector3.zero; //pos ofleft or right tile
		
		////////get tile pos on chain
		if(POS == CHAIN_POS.FIRST) chainTilePos = Chain.GetFirstTile().transform.position;
		else if(POS == CHAIN_POS.LAST) chainTilePos = Chain.GetEndTile().transform.position;
		////////get the indicator pos
		Vector3 indicatorPos = Vector3.zero;
		Rect inicatorRect = new Rect();
		
		//filter 1) tile don't fit into playing rect
		for(int i = 0; i < offsetList.Count; i++)
		{
			offsetPos = offsetList[i];
			
			//calc indicator pos
			indicatorPos = chainTilePos + offsetPos;
			
			//get tile Rect considering the size and direction
			inicatorRect = Helpers.GameObjData.GetTileRect(indicatorPos, tileSize, direction, true);
			
			if(!Chain.IsAreaFreeFor(inicatorRect, POS, isDouble))
			{
				// Remove drops the first equal value. That is this entry, because any earlier
				// duplicate had the same rect and was already removed. i-- re-reads the index the
				// next entry slid into.
				offsetList.Remove(offsetPos);
				i--;
			}
		}
		
		//filter 2) tile has ajacent neighboards
		for(int i = 0; i < offsetList.Count; i++)
		{
			offsetPos = offsetList[i];
			
			//calc indicator pos
			indicatorPos = chainTilePos + offsetPos;
			
			//get tile Rect considering the size and direction
			inicatorRect = Helpers.GameObjData.GetTileRect(indicatorPos, tileSize, direction, true);
			
			if(Chain.IsAreaAdjacent(inicatorRect, POS, isDouble))
			{
				offsetList.Remove(offsetPos);
				i--;
			}
		}
		
		//filter 3) tile is blocking other indicator chain insertion
		if(offsetList.Count > 3) //small tweek to not search it for only 2 indicators at most, where this goes would be very rare
		{
			for(int i = 0; i < offsetList.Count; i++)
			{
				offsetPos = offsetList[i];
				
				//calc indicator pos
				indicatorPos = chainTilePos + offsetPos;
				
				//get tile Rect considering the size and direction
				inicatorRect = Helpers.GameObjData.GetTileRect(indicatorPos, tileSize, direction, true);
				
				if(Chain.WillBlockChain(indicatorPos, POS, direction, isDouble))
				{
					offsetList.Remove(offsetPos);
					i--;
				}
			}
		}
	}
	
	
	public virtual bool IsTileInsideIndicatorArea(GameObject tileObj)
	{
		Rect rect = new Rect();

		if(isFirstTurn) rect = indicators.GetFirstRect();
		else if(cntChainPos == CHAIN_POS.FIRST) rect = indicators.GetInitialRect();
		else if(cntChainPos ==  CHAIN_POS.LAST) rect = indicators.GetEndRect();
		
		// Away from the first turn the rect chosen above is not consulted. The answer is whether
		// an indicator is showing, and only while the tile is below 5.5 in y.
		if(!isFirstTurn)
			return ( tileObj.transform.position.y < 5.5f )? indicators.IsShowing() : false;
		else
			return Tile_Match_Cnt_Area(tileObj, rect);
	}
	
	//////H Checks if tile matches the arrow, base in his position and direction (of the 2 point of it)
	private bool Tile_Match_Cnt_Area(GameObject tileObj, Rect indicatorRect)
	{
		if(isInvalid[0] && isInvalid[1]) return false;
		/////////////////////////////////////////////////////////////////////////////
		//Solution for Dominoes
		/////////////////////////////////////////////////////////////////////////////
		
		TILE_DIRECTION tileDIR = (tileObj.GetComponent(typeof(TileControl)) as TileControl).direction;
		Rect tileRect = Helpers.GameObjData.GetTileRect(tileObj.transform.position, tileSize, tileDIR, true);
		Vector2 TLtile = new Vector2(tileRect.xMin, tileRect.yMax);
		Vector2 TRtile = new Vector2(tileRect.xMax, tileRect.yMax);
		Vector2 BRtile = new Vector2(tileRect.xMax, tileRect.yMin);
		Vector2 BLtile = new Vector2(tileRect.xMin, tileRect.yMin);
		
		// On the first turn the tile must be the chosen opening pair, and both its top-left and
		// bottom-right corners must lie inside the big first rect, so the whole tile must be
		// within it. On later turns only the tile's center is tested.
		if(isFirstTurn)
		{
			if( (tileObj.GetComponent(typeof(CTile)) as CTile).valuePair ==
			firstPairOfValues)
				if(indicators.GetFirstRect().Contains(TLtile))
					if(indicators.GetFirstRect().Contains(BRtile))
						return true;
		}
		else
		{
			if(indicatorRect.Contains(tileRect.center))
			{
				return true;
			}
		}
			
		return false;
	}
	
	public virtual void ShowIndicatorFor( GameObject tileObj)
	{
		if(isFirstTurn) return; //if it is firstturn, showbig is showed on update
		
		////considering inital
		Rect tempIndicatorArea = indicators.GetInitialRect();
		Vector2 centerIndicatorArea = tempIndicatorArea.center;
		// Setting width or height on a Rect keeps its min corner, so the center is restored
		// afterwards. This grows the area three times around the same point: a 2 by 1 rect centred
		// at the origin becomes 6 by 3, still centred there.
		tempIndicatorArea.width = tempIndicatorArea.width * 3;
		tempIndicatorArea.height = tempIndicatorArea.height * 3;
		tempIndicatorArea.center = centerIndicatorArea;
		
		if(Tile_Match_Cnt_Area(tileObj, tempIndicatorArea))
			indicators.ShowInitial();
		else
			indicators.HideInitial();
		
		////considering end
		tempIndicatorArea = indicators.GetEndRect();
		centerIndicatorArea = tempIndicatorArea.center;
		tempIndicatorArea.width = tempIndicatorArea.width * 3;
		tempIndicatorArea.height = tempIndicatorArea.height * 3;
		tempIndicatorArea.center = centerIndicatorArea;
		
		if(Tile_Match_Cnt_Area(tileObj, tempIndicatorArea))
			indicators.ShowEnd();
		else
			indicators.HideEnd();
	}
	
	
	///////////////////////////////
	//some public methods
	//////////////////////////////
	
	///////////////////////////////
	//stack related
	///////////////////////////////
	public virtual bool IsStackEmpty()
	{
		// Assumes no null entries. An empty array counts as empty.
		for( int i = 0; i < tileObjs.Length; i++)
			if( !(tileObjs[i].GetComponent(typeof(CTile)) as CTile).takenFromStack) return false;
			
		return true;
	}
	
	public virtual bool IsInsideStackArea( Vector3 mousePosition)
	{
		// The board's screen depth is used as z, so the mouse is projected to the board's distance
		// from the camera.
		Vector3 posOfScreenCenter = Camera.main.WorldToScreenPoint(this.transform.position); //get screenCenter Pos, to use as "z" for conversion
		
		Vector3 posOfMouse = Camera.main.ScreenToWorldPoint(  new Vector3(mousePosition.x, mousePosition.y, posOfScreenCenter.z) );
		
		// The stack is turned 90 degrees about Y at creation, so its footprint spans tileSize.z
		// along x and tileSize.x along z. The bounds are strict, so a point on the edge is
		// outside.
		if((posOfMouse.x > stackPos.x - tileSize.z/2) && (posOfMouse.x < stackPos.x + tileSize.z/2)
		&& posOfMouse.z > stackPos.z - tileSize.x/2 && posOfMouse.z < stackPos.z + tileSize.x/2)
			return true;
		
		return false;
	}
	
	////////////////////////////
	public virtual GameObject GetTileFromStack()
	{		
		// Draws the first tile not yet taken; after RandomizeTiles that is a random one. If every
		// tile is taken, i ends at tileObjs.Length and the indexing below throws, so check
		// IsStackEmpty first.
		int i = 0;
		for(i = 0; i < tileObjs.Length; i++)
			if(!(tileObjs[i].GetComponent(typeof(CTile)) as CTile).takenFromStack) break;
		
		//set taken other tiles
		(tileObjs[i].GetComponent(typeof(CTile)) as CTile).takenFromStack = true;
		tileObjs[i].transform.renderer.enabled = true;
		//re-position it
		tileObjs[i].transform.position = stack.transform.position;
		tileObjs[i].transform.eulerAngles = stack.transform.eulerAngles;
		
		return tileObjs[i];
	}
	
	public virtual void RandomizeTiles()
	{
		if(!IsStackEmpty())
		{
			for (int i = 0; i < tileObjs.Length; i++) 
			{
				// Random.Range with int arguments excludes the max, so the partner index is in [i,
				// Length-1], which makes every order equally likely. The shuffle is skipped once
				// every tile has been taken. It breaks the index layout from CreateTileSet, so
				// later lookups go by values.
				swap( tileObjs, i, Random.Range(i, tileObjs.Length));
			}
		}
	}
	
	///////////////////////////////
	//get smallest tile possible[OLD]
	///////////////////////////////
	public virtual GameObject GetInitialTileOf(CPlayer pl)
	{
		GameObject theTile = null;
		
		if(pl.HasDoubleTile())
			theTile = GetBestTileOf(TILE_TYPE.DOUBLE, pl.tileObjs, pl.CountDoublesOnHand());
		else
			theTile = GetBestTileOf(TILE_TYPE.SINGLE, pl.tileObjs, pl.CountTilesOnHand());
		
		return theTile;
	}
	
	///////////////////////////////////////////////////////
	//get smallest tile possible from an array[CURRENTLY USED]
	///////////////////////////////////////////////////////
	public virtual GameObject GetBestTileFrom(GameObject[] tileObjArray)
	{
		GameObject theTile = null;
		
		if(IsDoubleIn(tileObjArray))
			theTile = GetBestTileOf(TILE_TYPE.DOUBLE, tileObjArray, CountDoublesFrom(tileObjArray));
		else
			theTile = GetBestTileOf(TILE_TYPE.SINGLE, tileObjArray, System.Array.FindAll(tileObjArray, tileObj => tileObj != null).Length);
		
		///set the Pair to paint indicator BIG!
		this.firstPairOfValues = (theTile.GetComponent(typeof(CTile)) as CTile).valuePair;
		
		return theTile;
	}
	
	///////////////////////////////////////////////////////
	//get smallest domino or tile possible, from the argument TILE_TYPE
	///////////////////////////////////////////////////////
	public virtual GameObject GetBestTileOf(TILE_TYPE type, GameObject[] tileObjArray, int t) //t is count of tiles
	{		
		int left = -1; int right = -1; 
		
		//foreach future match add 1 to count
		int count = 0;
		
		GameObject tileFound = null;
		
		//warranty only checks double
		bool isDoubleOrTile_i = true;
		bool isDoubleOrTile_j = true;
		
		for(int i = 0; i < tileObjArray.Length; i++)
		{
			if(tileObjArray[i] != null && type == TILE_TYPE.DOUBLE)
				isDoubleOrTile_i = (tileObjArray[i].GetComponent(typeof(CTile)) as CTile).IsDouble();
				
			if(tileObjArray[i] != null)
			{
				
				//is the double/tile we are analysing
				if(isDoubleOrTile_i)
				{
					left = (tileObjArray[i].GetComponent(typeof(CTile)) as CTile).valueL;
					right = (tileObjArray[i].GetComponent(typeof(CTile)) as CTile).valueR;
				
					//now go throught other tiles and check for interactions
					for(int j = 0; j < tileObjArray.Length; j++)
					{
						if(tileObjArray[j] != null && type == TILE_TYPE.DOUBLE)
							isDoubleOrTile_j = (tileObjArray[j].GetComponent(typeof(CTile)) as CTile).IsDouble();						
						if(tileObjArray[j] != null && i != j)
						{
							//is the double/tile we are analysing 
							if(isDoubleOrTile_j)
							{
								if( (tileObjArray[j].GetComponent(typeof(CTile)) as CTile).HasValuesInf(left, right))
									{count++; }
								
							}
						}
						
					}
				}
			}
			
			// With a single candidate, the first qualifying tile is taken without counting. For
			// SINGLE that is simply the first tile.
			if(t == 1)
			{
				if(isDoubleOrTile_i == false || tileObjArray[i] == null) { }
				else
				{
					tileFound = tileObjArray[i];
					break;
				}
			}
			else if(t > 1 && count == t-1) //solution for the last available double, but has two tiles attached to, to match tiles on hand
			{
				// Otherwise a candidate is chosen only when HasValuesInf holds for every other
				// candidate, i.e. count reaches t-1. With three doubles it must hold for the other
				// two.
				tileFound = tileObjArray[i];
				break;
			}
			
			
			// count is per candidate. The breaks above skip this reset, which does not matter
			// since the loop ends.
			count = 0;
		}
		
		// null when no candidate meets the rule.
		return tileFound;
	}	
	
	/////////////////////////////////////////
	//go and check if stack has pips in common more
	public virtual bool StackHasTile()
	{
		// When both chain ends show the same pip, a tile can still join only if one not yet
		// fastened carries that pip.
		if(Chain.initialPip == Chain.lastPip) 
		{
			int valueToAnal = Chain.initialPip;
			
			// This scans GUISettingss.iSetSize entries, which must not exceed tileObjs.Length.
			for(int i = 0; i < GUISettingss.iSetSize; i++)
			{
				
				///if tile is fastened don't count!
				if((tileObjs[i].GetComponent(typeof(TileControl)) as TileControl).fasten) continue;
				
				if((tileObjs[i].GetComponent(typeof(CTile)) as CTile).valueR == valueToAnal 
				|| (tileObjs[i].GetComponent(typeof(CTile)) as CTile).valueL == valueToAnal)
					return true;
			}
		}
		else if(Chain.CountTilesWithPip(Chain.initialPip) == GUISettingss.iSetType+1 && Chain.CountTilesWithPip(Chain.lastPip )== GUISettingss.iSetType+1 )
		{
			// Each pip value appears on iSetType+1 tiles (7 for iSetType 6). When the chain
			// already holds all of them for both end pips, no tile can join.
			return false; 
		}
		else return true;
		
		// Reached only when the equal-ends scan finds no tile.
		return false;
	}
	
	
	/////////////////////////////////
	//PRIVATE methods
	/////////////////////////////////
	
	
	private void swap(GameObject[] arr, int id1, int id2)
	{
		GameObject tmp = arr[id1];
		arr[id1] = arr[id2];
		arr[id2] = tmp;
	}
	
	//////////////////////////
	private void ShowTiles(bool enabled)
	{
		for(int i = 0; i < tileObjs.Length; i++ )
			if(tileObjs[i] != null) tileObjs[i].transform.renderer.enabled = enabled;
	}
	
	/////////Solution for "Distracting Camera artifect which made tiles pont from sky"////////////
	public virtual void MoveTilesOverCamera()
	{
		Vector3 newPos = Vector3.zero;
		for(int i = 0; i < tileObjs.Length; i++ )
		{
			if(tileObjs[i] != null && 
			!(tileObjs[i].GetComponent(typeof(CTile)) as CTile).takenFromStack)
			{
				// Keeps x and z and lifts each untaken tile to CameraControl.MaxDist above the
				// ground.
				newPos = new Vector3(tileObjs[i].transform.position.x, 0, tileObjs[i].transform.position.z);		
				newPos += (Vector3.up * CameraControl.MaxDist);
				
				tileObjs[i].transform.position = newPos;
			}
		}
	}
	
	//////////////////////////////////////////////////////////////////////
	public virtual void HideIndicators()
	{		
		indicators.HideBigFirst();
		indicators.HideInitial();
		indicators.HideEnd();
	}
	
	public virtual void HideStack()
	{
		stack.transform.renderer.enabled = false;
	}
	
	public virtual int CountDoublesFrom(GameObject[] tileObjArray)
	{
		int doubleCount = 0;
		
		for(int i = 0; i < tileObjArray.Length; i++)
		{
			if(tileObjArray[i] != null && (tileObjArray[i].GetComponent(typeof(CTile)) as CTile).IsDouble()) doubleCount ++;
		}
		
		return doubleCount;
	}
	
	
	public virtual bool IsDoubleIn(GameObject[] tileObjArray)
	{
		for(int i = 0; i < tileObjArray.Length; i++)
		{
			if(tileObjArray[i] != null && (tileObjArray[i].GetComponent(typeof(CTile)) as CTile).IsDouble()) return true;
		}
		
		return false;
	}
	
	public virtual GameObject GetTileOfValues(Vector2 pair)
	{
		/////////////////////////////////////////////////////
		//get the tile, according to values pair
		/////////////////////////////////////////////////////
		int i;
		for( i = 0; i < tileObjs.Length; i++ )
			if( (tileObjs[i].GetComponent(typeof(CTile)) as CTile).HasValues( pair) )
				break;
		
		// With no matching tile, i equals tileObjs.Length and this indexing throws.
		return tileObjs[i];
	}
	
	public virtual int GetIndexOfTileWithValues(Vector2 pair)
	{
		/////////////////////////////////////////////////////
		//get the tile index, according to values pair
		/////////////////////////////////////////////////////
		int i;
		for( i = 0; i < tileObjs.Length; i++ )
			if( (tileObjs[i].GetComponent(typeof(CTile)) as CTile).HasValues( pair) )
				break;
		
		// Returns tileObjs.Length when no tile has the pair; callers must check before indexing.
		return i;
	}
}
