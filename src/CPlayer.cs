/*
 * Keeps one participant's hand of domino tiles and drives both human drag-and-drop play and bot
 * play against a CBoard. Create must run first: it looks up the GameManager and Board objects,
 * sizes the hand array and fills the four-entry direction list. Most hand loops run from slot 0 to
 * CountTilesOnHand, so they rely on the occupied slots being packed at the front of tileObjs.
 * TakeTileFromStack appends at that count, and RemovePlacedTile shifts later tiles down to keep
 * the packing. On a bot turn, MoveBotPlayerTile picks a tile and MoveBotTile searches the four
 * directions for a spot, leaving the tile in draggedTileObj for PlaceBotDraggedTile to commit;
 * MovePlayerTile reuses the same search when a human drops a tile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CPlayer : MonoBehaviour {
	/// <summary>
	/// The hand. Loops that stop at CountTilesOnHand instead of Length assume slots 0..count-1 are
	/// the filled ones; Create sets the size.
	/// </summary>
	public GameObject[] tileObjs;
	/// <summary>
	/// One-based player number. ID 1 is named "Player" and is the only rack that DistributeTiles
	/// compresses; TakeTileFromStackBot stores ID-1 as the tile's ownedByPlayer.
	/// </summary>
	public int ID;
	public string playerName;
	public int score;
	public bool canDrag;
	public bool isDragging;
	public bool hasReleasedTile;
	public GameObject draggedTileObj;
	/// <summary>
	/// Screen rectangle of the rack, 48 pixels per tile, centred horizontally, 120 pixels tall from
	/// the top edge; it is rebuilt whenever the tile count changes.
	/// </summary>
	public Rect handRect;
	public bool isBotPlayer;

	/// <summary>
	/// Result of the most recent direction search in MoveBotTile or BotPlayerPlayTileOf;
	/// MovePlayerTile reads it right after calling MoveBotTile.
	/// </summary>
	bool botMatched=false;
	Transform boardTrs;

	/// <summary>
	/// The four directions, reshuffled before each placement search so they are tried in random
	/// order.
	/// </summary>
	TILE_DIRECTION[] directionArray;
	int directionCount=4;

	GameManager manager;
	Transform myTransform;
	/// <summary>
	/// Rack compression for player 1: each tile over maxTilesBeforeFix moves the rack 2.5 units
	/// along local z and shrinks it by 0.08 of its scale.
	/// </summary>
	float zFactor=-2.5f;
	float scaleFactor=0.08f;
	int maxTilesBeforeFix=8;

	public virtual void SetDrag(GameObject tileObj){
		draggedTileObj=tileObj;
		isDragging=true;
	}

	public virtual void UnsetDrag(){
		draggedTileObj=null;
		isDragging=false;
		hasReleasedTile=false;
	}

	public virtual void Create(int id){//used to create player on beginning of game
		// The compression threshold depends on the screen shape: aspect below 0.6 allows 7 tiles,
		// above 0.7 allows 9, and anything in between keeps 8.
		if(Camera.main.aspect<0.6f){
			maxTilesBeforeFix=7;
		}
		if(Camera.main.aspect>0.7f){
			maxTilesBeforeFix=9;
		}

		manager=(GameManager)GameObject.Find("GameManager").GetComponent(typeof(GameManager));
		myTransform=transform;

		ID=id;
		// IDs are one-based, so ID 1 gets "Player" and ID 3 gets "Computer 2".
		int tempID=id-1;
		playerName=tempID==0 ? "Player" : "Computer "+tempID;
		boardTrs=GameObject.Find("Board").transform;


		// Capacity is the whole set minus the racks dealt to the other players. For example, a set
		// size of 28, a rack count of 7 and 2 players gives 21 slots.
		int setSize=GUISettingss.iSetSize-GUISettingss.iRackCount*(GUISettingss.iPlayerCount-1);

		tileObjs=new GameObject[setSize];

		// Only the four compass directions are stored; directionCount has to match this array's
		// length.
		directionArray=new TILE_DIRECTION[directionCount];
		directionArray[0]=TILE_DIRECTION.NORTH;
		directionArray[1]=TILE_DIRECTION.SOUTH;
		directionArray[2]=TILE_DIRECTION.EAST;
		directionArray[3]=TILE_DIRECTION.WEST;
	}

	/// <summary>
	/// Lays the hand out in a row centred on this transform. The first tile sits at
	/// -(tileWidth/2)*(n-1) and each later tile is one width further on; with width 2 and 5 tiles
	/// the positions are -4, -2, 0, 2, 4.
	/// </summary>
	public virtual void DistributeTiles(float tileWidth,float axisOffset,AXIS offsetAxis,bool smoothDistr){
		int totalTiles=CountTilesOnHand();

		float axisCalc=-(tileWidth/2*(totalTiles-1));
		float tempAxis=axisCalc;

		Vector3 finLocalPos=Vector3.zero;

		for(int i=0;i<totalTiles;i++){
			// AXIS.Z runs the row along local x at depth axisOffset with the tiles turned NORTH;
			// AXIS.X runs it along local z at axisOffset with the tiles turned SOUTH.
			if(offsetAxis==AXIS.Z){
				finLocalPos=new Vector3(axisCalc,0,axisOffset);
				FlipTiles(TILE_DIRECTION.NORTH);
			}
			else if(offsetAxis==AXIS.X){
				finLocalPos=new Vector3(axisOffset,0,axisCalc);
				FlipTiles(TILE_DIRECTION.SOUTH);
			}

			// Smooth mode animates each tile to its slot; otherwise tiles snap to world positions
			// and handRect is recomputed for the new count.
			if(smoothDistr){
				((TileControl)tileObjs[i].GetComponent(typeof(TileControl))).MoveTileToLocal(finLocalPos,false);
			}
			else {
				tileObjs[i].transform.position=transform.TransformPoint(finLocalPos);
				handRect=new Rect(Screen.width*0.5f-totalTiles*24,0,totalTiles*48,120);
			}

			((TileControl)tileObjs[i].GetComponent(typeof(TileControl))).Init();
			((TileControl)tileObjs[i].GetComponent(typeof(TileControl))).myParent=transform;
			((CTile)tileObjs[i].GetComponent(typeof(CTile))).rackIndex=i;
			tileObjs[i].transform.parent=transform;
			axisCalc=axisCalc+tileWidth;
		}

		// Only player 1 is compressed. With 10 tiles and a threshold of 8, z becomes 2 * -2.5 = -5
		// and scale becomes 1 - 2*0.08 = 0.84. At or under the threshold, z 0 and scale 1 are
		// restored.
		if(this.ID==1){
			if(totalTiles>maxTilesBeforeFix){
				float newZ=(totalTiles-maxTilesBeforeFix)*zFactor;
				Vector3 newLocPos=myTransform.localPosition;
				myTransform.localPosition=new Vector3(newLocPos.x,newLocPos.y,newZ);
				myTransform.localScale=Vector3.one*(1-(totalTiles-maxTilesBeforeFix)*scaleFactor);
			}
			else{
				int newZ=0;
				Vector3 newLocPos=myTransform.localPosition;
				myTransform.localPosition=new Vector3(newLocPos.x,newLocPos.y,newZ);
				myTransform.localScale=Vector3.one;
			}
		}
	}
	
	public virtual bool  IsHandEmpty(){
		int handTiles=CountTilesOnHand();
		return handTiles==0 ? true : false;
	}

	/// <summary>
	/// CountDoublesOnHand scans the full array, so gaps in the hand do not change the result.
	/// </summary>
	public virtual bool  HasDoubleTile(){
		return CountDoublesOnHand()>0 ? true : false;
	}

	/// <summary>
	/// Applies the face to every non-null slot in the whole array, not just the counted front.
	/// </summary>
	public virtual void  FlipTiles(TILE_FACE face){
		int i;
		for(i=0;i<tileObjs.Length;i++){
			if(tileObjs[i]!=null){
				break;
			}
		}
		
		for(i=0;i<tileObjs.Length;i++){//here we go to flip the stack tile
			if(tileObjs[i]!=null){
				((TileControl)tileObjs[i].GetComponent(typeof(TileControl))).FlipTile(face);
			}

		}//end for
	}

	/// <summary>
	/// Turns every held tile to TILE_FACE.EDGE through FlipTileTo.
	/// </summary>
	public virtual void RevealTiles(){//reveal all tiles
		int i;
		for(i=0;i<tileObjs.Length;i++){
			if(tileObjs[i]!=null){
				break;
			}
		}
		
		for(i=0;i<tileObjs.Length;i++){//here we go to flip the stack tile
			if(tileObjs[i]!=null){
				((TileControl)tileObjs[i].GetComponent(typeof(TileControl))).FlipTileTo(TILE_FACE.EDGE);
			}
		}//end for
	}

	/// <summary>
	/// Points every non-null tile in the array in the same direction.
	/// </summary>
	public virtual void FlipTiles(TILE_DIRECTION direction){
		int i;
		for(i=0;i<tileObjs.Length;i++){
			if(tileObjs[i]!=null){
				break;
			}
		}
		
		for(i=0;i<tileObjs.Length;i++){//here we go to flip the stack tile
			if(tileObjs[i]!=null){
				((TileControl)tileObjs[i].GetComponent(typeof(TileControl))).FlipTile(direction);
			}
			
		}//end for
	}
	
	/// <summary>
	/// Coroutine run when a bot has to draw. The tile goes into tileObjs at once at slot = current
	/// count, so counts include it before the waits finish. It is parented to the rack at unit
	/// scale, rotated to (0,90,180) and marked with ownedByPlayer = ID-1. After 1.9 s the slide
	/// sound plays, and after another 0.8 s the tile's visibility follows showOtherPlayersTiles.
	/// </summary>
	public virtual IEnumerator TakeTileFromStackBot(GameObject stackTile){//used when the computer has no tile to play
        canDrag=false;
        int totalTiles=CountTilesOnHand();				

				stackTile.transform.parent=transform;
				stackTile.transform.localScale=Vector3.one;
				((CTile)stackTile.GetComponent(typeof(CTile))).rackIndex=totalTiles;

				// Tiles in a rack cast no shadows; shadows are turned back on when a tile is
				// placed on the board.
				stackTile.renderer.castShadows=false;
                
                ((TileControl)stackTile.GetComponent(typeof(TileControl))).LocalRotateTileTo(new Vector3(0,90,180));
                ((TileControl)stackTile.GetComponent(typeof(TileControl))).ownedByPlayer=(ID-1);
				tileObjs[totalTiles]=stackTile;
				
				yield return new WaitForSeconds(1.9f);
				((TileControl)stackTile.GetComponent(typeof(TileControl))).PlaySlideSound();
				yield return new WaitForSeconds(0.8f);
				stackTile.renderer.enabled=GUISettingss.showOtherPlayersTiles;
			}
	
	/// <summary>
	/// Human draw: unlike the bot version the tile is not re-parented here. It is rotated to zero
	/// and the sound plays at once. For example, with 6 tiles the new one goes to slot 6, and
	/// handRect becomes 336 pixels wide, starting at Screen.width/2 - 168.
	/// </summary>
	public virtual void TakeTileFromStack(GameObject stackTile){
        
        canDrag=false;
        int totalTiles=CountTilesOnHand();
			
				((CTile)stackTile.GetComponent(typeof(CTile))).rackIndex=totalTiles;//runtime add rack count ;-)
				stackTile.renderer.castShadows=false;
			
                ((TileControl)stackTile.GetComponent(typeof(TileControl))).LocalRotateTileTo(Vector3.zero);
                ((TileControl)stackTile.GetComponent(typeof(TileControl))).PlaySlideSound();
				tileObjs[totalTiles]=stackTile;
				totalTiles++;//2 counting!
				handRect=new Rect(Screen.width*0.5f-totalTiles*24,0,totalTiles*48,120);
	}
	
	//the player remove the tile that has been correctly placed
	//it is a matter of 'shifting' array one and decreasing the last index
	public virtual void RemovePlacedTile(){
        
        bool fastenFlag=true;
        canDrag=false;

        int i;
        int removalIndex=-1;
        // The count is taken before any slot is cleared, so the shift loop covers every tile that
        // was held.
        int totalTiles=CountTilesOnHand();

        for(i=0;i<totalTiles;i++){
	        if((((TileControl)tileObjs[i].GetComponent(typeof(TileControl)))).fasten==fastenFlag){
                tileObjs[i]=null;
                removalIndex=i;
	        }
        }//end for

        if(removalIndex!=-1){//held up the origins
            for(i=removalIndex;i<totalTiles-1;i++){
                tileObjs[i]=tileObjs[i+1];
            }
                tileObjs[totalTiles-1]=null;
        }
        totalTiles--;
		//2 counting!
		handRect=new Rect(Screen.width*0.5f-totalTiles*24,0,totalTiles*48,120);
	}
	
	/// <summary>
	/// Applies the turn or non-turn material to each held tile.
	/// </summary>
	public virtual void SetTurnMaterial(bool isTurn){
		int totalTiles=CountTilesOnHand();
		for(int i=0;i<totalTiles;i++){
			((CTile)tileObjs[i].GetComponent(typeof(CTile))).ChangeTurnMaterial(isTurn);
		}
	}
	
	/// <summary>
	/// While a tile is being dragged, looks for another tile under the same parent whose world x is
	/// within 0.5 of it. If that tile is not already animating, the two swap rackIndex and rest
	/// position (with y zeroed). The other tile animates into the dragged tile's old spot, and the
	/// array slots are swapped.
	/// </summary>
	public virtual void ArrangeRack(){
		CTile cTile;
		CTile cTile2;
		Vector3 locPos;
		Vector3 locPos2;
		int dragIndex=-1;
		int rackIndex;
		
		float dist=0;
		if(draggedTileObj!=null){
			int totalTiles=CountTilesOnHand();
			for(int i=0;i<totalTiles;i++){
				if(tileObjs[i]!=draggedTileObj && draggedTileObj.transform.parent==tileObjs[i].transform.parent){
                    dist=Mathf.Abs(tileObjs[i].transform.position.x-draggedTileObj.transform.position.x);
					if(dist<0.5f){
						dragIndex=i;
						break;
					}
				}
			}
		}
		
		if(dragIndex!=-1 && !((TileControl)tileObjs[dragIndex].GetComponent(typeof(TileControl))).isAnimatingPos()){
			cTile=(CTile)draggedTileObj.GetComponent(typeof(CTile));
			rackIndex=cTile.rackIndex;
            // The dragged tile only receives a new rest position; it is not moved here.
            locPos=((TileControl)draggedTileObj.GetComponent(typeof(TileControl))).initialLocalPosition;
			locPos.y=0;

			cTile2=(CTile)tileObjs[dragIndex].GetComponent(typeof(CTile));
            locPos2=((TileControl)tileObjs[dragIndex].GetComponent(typeof(TileControl))).initialLocalPosition;
			locPos2.y=0;

			cTile.rackIndex=cTile2.rackIndex;//we swap indexes
			((TileControl)draggedTileObj.GetComponent(typeof(TileControl))).initialLocalPosition=locPos2;

			cTile2.rackIndex=rackIndex;
			((TileControl)tileObjs[dragIndex].GetComponent(typeof(TileControl))).initialLocalPosition=locPos;
			((TileControl)tileObjs[dragIndex].GetComponent(typeof(TileControl))).MoveTileToLocal(locPos,false);


			// The dragged tile's old rackIndex is used as its array slot, which holds only while
			// rackIndex equals the slot number.
			tileObjs[rackIndex]=tileObjs[dragIndex];
			tileObjs[dragIndex]=draggedTileObj;
		}
		
	}
	
	/// <summary>
	/// On the first turn the two values checked are the required opening pair; after that they are
	/// the chain's open ends. Returns true as soon as any held tile shows either value, so on the
	/// first turn one matching half is enough.
	/// </summary>
	public virtual bool HasTileToPlace(CBoard board){
		
		int pipValue1=0;
		int pipValue2=0;
        CTile thisTile;

		if(board.isFirstTurn){//can play anything
			pipValue1=(int)board.firstPairOfValues.x;
            pipValue2 = (int)board.firstPairOfValues.y;
		}
		else{
			pipValue1=board.Chain.initialPip;
			pipValue2=board.Chain.lastPip;
		}

		int totalTiles=CountTilesOnHand();
        for(int i=0;i<totalTiles;i++){
            thisTile=(CTile)tileObjs[i].GetComponent(typeof(CTile));
            if (thisTile.HasValue(pipValue1) || thisTile.HasValue(pipValue2)){
                return true;
            }
        }
        return false;
	}
	
	/// <summary>
	/// Entry point for a bot move.
	/// </summary>
	public virtual IEnumerator MoveBotPlayerTile(CBoard board){
		if(!GUISettingss.suppressBotLog) Debug.Log("$$$ I will try to move");

		// First turn: the tile with exactly the required pair is shown, moved under the board at
		// scale 1 with its edge face, sent to the world origin with a random direction, and its
		// sound plays one frame later. draggedTileObj stays set so PlaceBotDraggedTile can commit
		// it.
		if(board.isFirstTurn){
			if(!GUISettingss.suppressBotLog) Debug.Log("$$$ I will place the first tile");
            draggedTileObj = GetTileOfValues(board.firstPairOfValues);
			draggedTileObj.renderer.enabled=true;
			draggedTileObj.transform.parent=boardTrs;
			
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).ScaleTo(1);
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).FlipTile(TILE_FACE.EDGE);
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).MoveTileTo(Vector3.zero);
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).RandomFlipDirection();
			yield return null;//wait some stuff
                ((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).PlayTileSound();
		}//end if
		else{
			// isThinkingBot selects the scoring strategy over the quick one.
			if(GUISettingss.isThinkingBot){
				MoveSmartBotPlayerTile(board);
			}
			else{//quick mode
				MoveSimpleBotPlayerTile(board);
			}
		}//end else
	}

	/// <summary>
	/// Chooses a tile by priority. A double matching the first end plays there at once; otherwise a
	/// double matching the last end plays there. Failing both, every tile matching either end is
	/// scored and the best one is played.
	/// </summary>
	private void MoveSmartBotPlayerTile(CBoard board){
        
        int pipValue1=board.Chain.initialPip;
		int pipValue2=board.Chain.lastPip;
		
		int bestTileIndex=-1;//after all, they will be an index
		GameObject doubleTile=GetTileOfValues(pipValue1, pipValue1);
		if(doubleTile==null){
			doubleTile=GetTileOfValues(pipValue2, pipValue2);
		}
		else{
			MoveBotTile(0, board, doubleTile);
			return;
		}
		
		if(doubleTile!=null){
			MoveBotTile(1, board, doubleTile);
		}
		else{
			// Candidates are built per end; their id records the end (0 first, 1 last) to pass to
			// MoveBotTile.
			TileToPlace[] firstTiles=GetTilesOfPipValue(pipValue1, 0);
			TileToPlace[] secondTiles=GetTilesOfPipValue(pipValue2, 1);
			int firstTileIndex=-1;
			int secondTileIndex=-1;
			
			int firstMax=0;
			int secondMax=0;
			int i=0;
			int j=0;
            foreach(TileToPlace tile in firstTiles){
				// The score counts held tiles showing the half left open plus chain tiles with
				// that pip. The tile itself always shows that half, so every candidate scores at
				// least 1 and beats the starting maximum of 0. A strict > keeps the earliest tile
				// on a tie.
				tile.tileValue=CountTilesOfPipValue(tile.otherVal)+board.Chain.CountTilesWithPip(tile.otherVal);
				// At difficulty 2 the score also counts held tiles showing the matched pip.
				if(GUISettingss.selDifficulty==2){//third stage: a bot that si not so stupid and can count pip values ;-)
					tile.tileValue+=CountTilesOfPipValue(tile.secondVal);
					// When the stack is empty, lower tiles are favoured: with iSetType 6, [6|4]
					// adds 0 and [2|1] adds 4.
					if(board.IsStackEmpty()){
						tile.tileValue+=(GUISettingss.iSetType-tile.row);
					}
				}
				if(tile.tileValue>firstMax){
					firstTileIndex=i;
					firstMax=tile.tileValue;
				}
				i++;
			}
			

            // Same scoring for the last end, indexed by j.
            foreach (TileToPlace tile in secondTiles){
                tile.tileValue=CountTilesOfPipValue(tile.otherVal)+board.Chain.CountTilesWithPip(tile.otherVal);
                if (GUISettingss.selDifficulty == 2)
                {//third stage: a bot that si not so stupid and can count pip values ;-)
                    tile.tileValue += CountTilesOfPipValue(tile.secondVal);
                    if (board.IsStackEmpty())
                    {
                        tile.tileValue += (GUISettingss.iSetType - tile.row);
                    }
                }
                if (tile.tileValue > secondMax)
                {
                    secondTileIndex = j;
                    secondMax = tile.tileValue;
                }
                j++;
            }//end for

            // The best tiles of the two ends are compared; >= sends a tie to the first end.
            if(firstTileIndex>-1 && secondTileIndex>-1){
				if(firstMax>=secondMax){
					MoveBotTile(0, board, firstTiles[firstTileIndex].gameTile);
				}
				else{
					MoveBotTile(1, board, secondTiles[secondTileIndex].gameTile);
				}
			}
			else if(firstTileIndex>-1){
				MoveBotTile(0, board, firstTiles[firstTileIndex].gameTile);
			}
			else if(secondTileIndex>-1){
				MoveBotTile(1, board, secondTiles[secondTileIndex].gameTile);
			}
			else {
                // Nothing is playable: the bot passes if the stack is empty, otherwise it draws
                // through the coroutine.
                if (board.IsStackEmpty())
                {
                    if (!GUISettingss.suppressBotLog) Debug.Log("$$$ I can't play! I'll pass the turn");
                }
                else
                {
                    if (!GUISettingss.suppressBotLog) Debug.Log("$$$ I can't play! I'll take a tile from the stack");
                    StartCoroutine(TakeTileFromStackBot(board.GetTileFromStack()));
                }
			}
		}//end else
	}

	//no thinking, only "what is the available tile?"
	private void MoveSimpleBotPlayerTile(CBoard board){
        // Plays the first matching tile without scoring.
        int initialPip = board.Chain.initialPip;
        int lastPip = board.Chain.lastPip;
		int tileType=-1;
		GameObject firstTile=null;	
		
		if(HasTileOfPipValue(initialPip) && HasTileOfPipValue(lastPip)){//we have to chose witch pip value
			if(!GUISettingss.suppressBotLog) Debug.Log("$$$ I will chose to play at the begining\n$$$ OR at the end of the chain");
			// Random.Range with integer bounds excludes the maximum, so tileType is 0 or 1 with
			// equal chance.
			tileType=UnityEngine.Random.Range(0,2);
			firstTile=GetTileOfPipValue(tileType==0 ? initialPip : lastPip);
		}
		
		// firstTile is non-null here only when both ends were playable.
		if(firstTile!=null){//we have to chose witch pip value
			MoveBotTile(tileType, board, firstTile);
		}
		else { 
			// Otherwise the first end is tried before the last end, then the bot draws or passes.
			firstTile=GetTileOfPipValue(initialPip);
			if(firstTile!=null){
				MoveBotTile(0, board, firstTile);
			}
			else{
				firstTile=GetTileOfPipValue(lastPip);
				if(firstTile!=null){
					MoveBotTile(1, board, firstTile);
				}
				else{
					if(board.IsStackEmpty()){
						if(!GUISettingss.suppressBotLog) Debug.Log("$$$ I can't play! I'll pass the turn");
					}
					else{
						if(!GUISettingss.suppressBotLog) Debug.Log("$$$ I can't play! I'll take a tile from the stack");
						StartCoroutine(TakeTileFromStackBot(board.GetTileFromStack()));
					}
				}
			}
		}//end if

	}
	
	/// <summary>
	/// Places theTile at one end of the chain: id 0 is the first end, anything else the last. The
	/// tile is briefly put under the board and set to world rotation (0,0,180). Each shuffled
	/// direction is then tried with MatchTile, and for each match the board builds and filters
	/// candidate offsets. The first direction that leaves any offset wins and sets botMatched.
	/// </summary>
	private void MoveBotTile(int id, CBoard board, GameObject theTile){
        int pipValue;
        draggedTileObj=theTile;

        CHAIN_POS curChain;
		GameObject dirTile=null;
		
		if(id==0){
			curChain=CHAIN_POS.FIRST;
			dirTile=board.Chain.GetFirstTile();
			pipValue=board.Chain.initialPip;
		}
		else{
			curChain=CHAIN_POS.LAST;
			dirTile=board.Chain.GetEndTile();
			pipValue=board.Chain.lastPip;
		}
		ShuffleDirections();
		botMatched=false;
		
		List<Vector3> filteredTileOffsets=new List<Vector3>();
		MATCH_CASE matchCase=MATCH_CASE.NONE;
		
		//we need to take away any parenting to see tile dimensions and make 
		Transform origParent=draggedTileObj.transform.parent;
		draggedTileObj.transform.parent=boardTrs;
		Quaternion locRot=draggedTileObj.transform.localRotation;
		bool isDoubleTile=((CTile)draggedTileObj.GetComponent(typeof(CTile))).IsDouble();
		
		draggedTileObj.transform.rotation=Quaternion.Euler(0,0,180);
		for(int i=0;i<directionCount;i++){
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).FlipTile(directionArray[i]);
			matchCase=board.Chain.MatchTile(draggedTileObj, curChain, true);
			
			if(matchCase!=MATCH_CASE.NONE){
				board.SetCurrentChainPos(curChain);
				board.Set_Indicator_Offset_List(matchCase, filteredTileOffsets, ((TileControl)draggedTileObj.GetComponent(typeof(TileControl))).direction);
				board.Filter_Offset_List(filteredTileOffsets, curChain, ((TileControl)draggedTileObj.GetComponent(typeof(TileControl))).direction, isDoubleTile);
				if(filteredTileOffsets.Count>0){
					botMatched= true;
					break;
				}
			}
		}//end for
		
		//Switch back to Hand with a new direction
		draggedTileObj.transform.parent=origParent;

		if(!GUISettingss.suppressBotLog) Debug.Log("$$$ CASE of "+curChain+ " = "+matchCase);

		if(botMatched){
			// One of the filtered offsets is chosen at random; the integer Range can return any
			// index of the list.
			int botPos=UnityEngine.Random.Range(0,filteredTileOffsets.Count);
			Vector3 offsetCoordinate=filteredTileOffsets[botPos];
			draggedTileObj.renderer.enabled=true;
			draggedTileObj.transform.parent=boardTrs;
			draggedTileObj.renderer.castShadows=true;
			
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).ScaleTo(1);
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).FlipTile(TILE_FACE.EDGE);
			
			// The target is the end tile's x and z with y forced to 0, plus the chosen offset.
			Vector3 totalPos=new Vector3(dirTile.transform.position.x, 0, dirTile.transform.position.z);
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).MoveTileTo(totalPos+offsetCoordinate);
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).FastenTileToBoard();
		}//end if
		else{
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).ScaleTo(1);
			draggedTileObj.transform.localRotation=locRot;
			// Nothing is left for PlaceBotDraggedTile to place.
			draggedTileObj=null;
		}
	}
	
	/// <summary>
	/// Handles a human drop. isDragging is cleared first.
	/// </summary>
	public virtual IEnumerator MovePlayerTile(GameObject tileObj, CBoard board){
		isDragging=false;
		
		int valueL=((CTile)tileObj.GetComponent(typeof(CTile))).valueL;
		int valueR=((CTile)tileObj.GetComponent(typeof(CTile))).valueR;
		int pipV1=board.Chain.initialPip;
		int pipV2=board.Chain.lastPip;
		int id=-1;
		int valCount=0;

		// First turn: the drop is accepted only if the tile has the same values as the held tile
		// that matches the required pair. The tile goes to the board origin. After
		// doubleClickWaitTime it is handed to the board, the hand is compacted and doubleClickDone
		// is set. A wrong tile returns to the rack after 0.2 s.
		if(board.isFirstTurn){
            if (((CTile)GetTileOfValues(board.firstPairOfValues).GetComponent(typeof(CTile))).HasValues(valueL, valueR))//tile placed matches the first required pair
                {
                    tileObj.transform.parent=boardTrs;
                    tileObj.renderer.castShadows=true;
                    
                    ((TileControl)(tileObj.GetComponent(typeof(TileControl)))).ScaleTo(1);
                    ((TileControl)(tileObj.GetComponent(typeof(TileControl)))).MoveTileTo(Vector3.zero);//NEW KONTROL
                    ((TileControl)(tileObj.GetComponent(typeof(TileControl)))).RandomFlipDirection();//NEW KONTROL
                    yield return null;//wait some stuff
                    ((TileControl)(tileObj.GetComponent(typeof(TileControl)))).PlayTileSound();
                    board.HideIndicators();//the indicators...
                    yield return new WaitForSeconds(GameManager.doubleClickWaitTime);//wait some stuff
				
                    board.PlaceBotPlayerTile(tileObj);
                    RemovePlacedTile();
                    GameManager.doubleClickDone = true;
				}//end if
                else{//tile placed does not match the first required pair
					yield return new WaitForSeconds(0.2f);
					((TileControl)(tileObj.GetComponent(typeof(TileControl)))).Restore2();
				}
		}//end if
		else{//not the first turn
			
			// id records the matching end and valCount how many ends match; when both match, id
			// ends as 1, the last end.
			if(pipV1==valueL || pipV1==valueR){
				id=0;
				valCount++;
			}
			
			if(pipV2==valueL || pipV2==valueR){
				id=1;
				valCount++;
			}
			
			if(id>-1){
				// Placement is automatic when exactly one end matches, or both match on a
				// single-tile chain. For example, with ends 3 and 5, a [3|5] dropped on a chain of
				// four tiles gives valCount 2: the double-place sound plays and the tile is
				// restored.
				if(valCount==1 || (valCount==2 && board.Chain.Count==1)){
					tileObj.renderer.castShadows=true;
					MoveBotTile(id, board, tileObj);
					// With no free spot beside that end the tile goes back to the rack.
					if(!botMatched){
						((TileControl)(tileObj.GetComponent(typeof(TileControl)))).Restore2();
						yield break;
					}
					// After the wait the hand is compacted, the tile is marked fastened and handed
					// to the board, and the drag and search state is cleared.
					yield return new WaitForSeconds(GameManager.doubleClickWaitTime);//wait some stuff
					RemovePlacedTile();
					((TileControl)(tileObj.GetComponent(typeof(TileControl)))).fasten = true;
					board.PlaceBotPlayerTile(tileObj);
					draggedTileObj=null;
				
					GameManager.doubleClickDone=true;
					botMatched=false;
					yield break;
				}
				if(valCount==2){
					manager.PlayDoublePlaceSound();
				}
			}
			((TileControl)(tileObj.GetComponent(typeof(TileControl)))).Restore2();
		}//end else
		
	}//end coroutine
	
	
	/// <summary>
	/// Same search and placement as MoveBotTile, but it picks its own tile, the first one showing
	/// the chosen end's pip. If no tile shows that pip, the pip is logged without the log switch
	/// and the method returns.
	/// </summary>
	private void BotPlayerPlayTileOf(int id, CBoard board){
        int pipValue;

        CHAIN_POS curChain;
		GameObject dirTile=null;
		
		if(id==0){
			curChain=CHAIN_POS.FIRST;
			dirTile=board.Chain.GetFirstTile();
			pipValue=board.Chain.initialPip;
		}
		else{
			curChain=CHAIN_POS.LAST;
			dirTile=board.Chain.GetEndTile();
			pipValue=board.Chain.lastPip;
		}
		
		draggedTileObj=GetTileOfPipValue(pipValue);
		if(draggedTileObj==null){
			Debug.Log(pipValue);
			return;
		}
		ShuffleDirections();
		botMatched=false;
		
		List<Vector3> filteredTileOffsets=new List<Vector3>();
		MATCH_CASE matchCase=MATCH_CASE.NONE;
		
		//we need to take away any parenting to see tile dimensions and make 
		Transform origParent=draggedTileObj.transform.parent;
		draggedTileObj.transform.parent=boardTrs;
		Quaternion locRot=draggedTileObj.transform.localRotation;
		bool isDoubleTile=((CTile)draggedTileObj.GetComponent(typeof(CTile))).IsDouble();
		
		draggedTileObj.transform.rotation=Quaternion.Euler(0,0,180);
		for(int i=0;i<directionCount;i++){
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).FlipTile(directionArray[i]);
			matchCase=board.Chain.MatchTile(draggedTileObj, curChain, true);
			
			if(matchCase!=MATCH_CASE.NONE){
				board.SetCurrentChainPos(curChain);
				board.Set_Indicator_Offset_List(matchCase, filteredTileOffsets, ((TileControl)draggedTileObj.GetComponent(typeof(TileControl))).direction);
				board.Filter_Offset_List(filteredTileOffsets, curChain, ((TileControl)draggedTileObj.GetComponent(typeof(TileControl))).direction, isDoubleTile);
				if(filteredTileOffsets.Count>0){
					botMatched= true;
					break;
				}
			}
		}//end for
		
		//Switch back to Hand with a new direction
		draggedTileObj.transform.parent=origParent;
		
		if(!GUISettingss.suppressBotLog) Debug.Log("$$$ CASE of "+curChain+ " = "+matchCase);
		
		if(botMatched){
			int botPos=UnityEngine.Random.Range(0,filteredTileOffsets.Count);
			Vector3 offsetCoordinate=filteredTileOffsets[botPos];
			draggedTileObj.renderer.enabled=true;
			draggedTileObj.transform.parent=boardTrs;
			draggedTileObj.renderer.castShadows=true;
			
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).ScaleTo(1);
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).FlipTile(TILE_FACE.EDGE);
			
			Vector3 totalPos=new Vector3(dirTile.transform.position.x, 0, dirTile.transform.position.z);
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).MoveTileTo(totalPos+offsetCoordinate);
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).FastenTileToBoard();
		}//end if
		else{
			((TileControl)(draggedTileObj.GetComponent(typeof(TileControl)))).ScaleTo(1);
			// With no spot at this end, the rotation is restored and the method calls itself for
			// the other end.
			draggedTileObj.transform.localRotation=locRot;
			if(!GUISettingss.suppressBotLog) Debug.Log("$$$ It appears chain is blocked at :  "+curChain+ " I'll try again.");
			if(id==0){
				id=1;
			}
			else{
				id=0;
			}
			BotPlayerPlayTileOf(id, board);
		}
	}
	
	/// <summary>
	/// Commits a bot tile left in draggedTileObj by MoveBotTile or the first-turn move. It does
	/// nothing for human players or when the search found no spot. The board receives the tile
	/// before the hand is compacted.
	/// </summary>
	public virtual void PlaceBotDraggedTile(CBoard board){
		if(isBotPlayer && draggedTileObj!=null){
			if(!GUISettingss.suppressBotLog) Debug.Log("$$$ I will play a tile at "+draggedTileObj.transform.position);
			board.PlaceBotPlayerTile(draggedTileObj);
			draggedTileObj=null;
			botMatched=false;
            RemovePlacedTile();
		}
	}

	/// <summary>
	/// Fisher-Yates shuffle: slot i swaps with a random slot from i to 3, since the integer Range
	/// excludes directionCount, so all 24 orders are equally likely.
	/// </summary>
	public virtual void ShuffleDirections(){
		int i;
		for(i=0;i<directionCount;i++){
			swap(directionArray, i, UnityEngine.Random.Range(i,directionCount));
		}
	}
	
	private void swap(TILE_DIRECTION[] arr, int id1, int id2){
		TILE_DIRECTION tempVal=arr[id1];
		arr[id1]=arr[id2];
		arr[id2]=tempVal;
	}
	
	
	/// <summary>
	/// Counts non-null slots over the whole array without stopping at the first gap.
	/// </summary>
	public virtual int CountTilesOnHand(){
		int totalTiles=0;
		int i;
		for(i=0;i<tileObjs.Length;i++){
			if(tileObjs[i]!=null){
				totalTiles++;
			}
		}
		return totalTiles;
	}
	
	
	public virtual int CountDoublesOnHand(){
		int totalDoubles=0, totalTiles=tileObjs.Length;
		for(int i=0;i<totalTiles;i++){
			if(tileObjs[i]!=null && ((CTile)tileObjs[i].GetComponent(typeof(CTile))).IsDouble()){
				totalDoubles++;
			}
		}
		return totalDoubles;
	}
	
	/// <summary>
	/// Shows or hides each held tile.
	/// </summary>
	public virtual void EnableTiles(bool flag){
		int totalTiles=CountTilesOnHand();
		for(int i=0;i<totalTiles;i++){
			tileObjs[i].transform.renderer.enabled=flag;
		}
	}
	
	/// <summary>
	/// Turning dragging off also clears the dragged tile, so later drag code sees nothing held.
	/// </summary>
	public virtual void ActivateTilesToDrag(bool flag){
		canDrag=flag;
		int totalTiles=CountTilesOnHand();
		for(int i=0;i<totalTiles;i++){
			((TileControl)tileObjs[i].GetComponent(typeof(TileControl))).draggable=flag;
		}
		
		if(!flag){
			draggedTileObj=null;
		}
	}
	
	/// <summary>
	/// Returns the first held tile in slot order whose CTile.HasValues accepts the pair, or null.
	/// </summary>
	public virtual GameObject GetTileOfValues(int v1, int v2){
        int totalTiles = CountTilesOnHand();
		for(int i=0;i<totalTiles;i++){
			if(((CTile)tileObjs[i].GetComponent(typeof(CTile))).HasValues(v1, v2)){
				return tileObjs[i];
			}
		}
		return null;
	}
	
	public virtual GameObject GetTileOfValues(Vector2 pair){
		int totalTiles=CountTilesOnHand();
		for(int i=0;i<totalTiles;i++){
			if(((CTile)tileObjs[i].GetComponent(typeof(CTile))).HasValues(pair)){
				return tileObjs[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first held tile with either half equal to pip, or null; the smart and simple
	/// bots rely on slot order for tie-breaking.
	/// </summary>
	public virtual GameObject GetTileOfPipValue(int pip){
		int totalTiles=CountTilesOnHand();
		for(int i=0;i<totalTiles;i++){
			if(((CTile)tileObjs[i].GetComponent(typeof(CTile))).valueR==pip || ((CTile)tileObjs[i].GetComponent(typeof(CTile))).valueL==pip){
				return tileObjs[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Builds scoring candidates for one end. For pip 3, [5|3] gives otherVal 5, secondVal 3 and
	/// row 5, while [3|3] gives 3, 3 and 3.
	/// </summary>
	public virtual TileToPlace[] GetTilesOfPipValue(int pip, int id){

		List<TileToPlace> tempArray=new List<TileToPlace>();
		int i;
		int totalTiles=CountTilesOnHand();
		TileToPlace tileP=null;
		int mayVal;
		int mayVal2;
		
		for(i=0;i<totalTiles;i++){
			mayVal=((CTile)tileObjs[i].GetComponent(typeof(CTile))).valueL;
			mayVal2=((CTile)tileObjs[i].GetComponent(typeof(CTile))).valueR;
			if(mayVal2==pip || mayVal==pip){
				tileP=new TileToPlace();
				tileP.gameTile=tileObjs[i];
				tileP.id=id;
				// otherVal is the half left open once the tile is played and secondVal the matched
				// pip; for a double both are the pip.
				tileP.otherVal=mayVal!=pip ? mayVal : mayVal2;//param for estimating count of tiles for second/bottom pip value
				tileP.secondVal=mayVal!=pip ? mayVal2 : mayVal;//param for estimating count of tiles for second pip value
				tileP.row=Mathf.Max(mayVal2, mayVal);
				tempArray.Add(tileP);
			}
		}
		return tempArray.ToArray();
	}
	
	public virtual bool HasTileOfValues(int v1, int v2){
		int totalTiles=CountTilesOnHand();
		for(int i=0;i<totalTiles;i++){
			if(((CTile)tileObjs[i].GetComponent(typeof(CTile))).HasValues(v1, v2)){
				return true;
			}
		}
		return false;
	}
	
	public virtual bool HasTileOfValues(Vector2 pair){
		int totalTiles=CountTilesOnHand();
		for(int i=0;i<totalTiles;i++){
			if(((CTile)tileObjs[i].GetComponent(typeof(CTile))).HasValues(pair)){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Like GetTileOfPipValue but only reports whether a match exists.
	/// </summary>
	public virtual bool HasTileOfPipValue(int pip){//used by the computer
		int totalTiles=CountTilesOnHand();
		for(int i=0;i<totalTiles;i++){
			if(((CTile)tileObjs[i].GetComponent(typeof(CTile))).valueR==pip || ((CTile)tileObjs[i].GetComponent(typeof(CTile))).valueL==pip){
				return true;
			}
		}
		return false;
	}
	
	
	/// <summary>
	/// A double showing pip is counted once, not twice.
	/// </summary>
	public virtual int CountTilesOfPipValue(int pip){//used by computer
		int tileCount=0, totalTiles=CountTilesOnHand();
		for(int i=0;i<totalTiles;i++){
			if(((CTile)tileObjs[i].GetComponent(typeof(CTile))).valueR==pip || ((CTile)tileObjs[i].GetComponent(typeof(CTile))).valueL==pip){
				tileCount++;
			}
		}
		return tileCount;
	}
	
	/// <summary>
	/// True while any held tile is still flagged fasten, meaning it has not yet been removed from
	/// the hand.
	/// </summary>
	public virtual bool HasPlacedTile(){
		int totalTiles=CountTilesOnHand();
		for(int i=0;i<totalTiles;i++){
			if(((TileControl)tileObjs[i].GetComponent(typeof(TileControl))).fasten){
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Adds each held tile's valueSum.
	/// </summary>
	public virtual int SummationPipValues(){
		int sumOfValues=0;
		int totalTiles=CountTilesOnHand();
		for(int i=0;i<totalTiles;i++){
			sumOfValues+=((CTile)tileObjs[i].GetComponent(typeof(CTile))).valueSum;
		}
		return sumOfValues;
	}
}
