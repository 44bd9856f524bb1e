/*
 * Drives one tile's motion and touch handling. The move, rotate and scale methods only store a
 * target and raise a flag; Update then eases toward each target by kSpeed every frame and snaps on
 * arrival, with the world position or rotation taking precedence over the local one. Mouse
 * callbacks read Input.GetTouch(0): a first tap snaps the tile back to its rest pose in the hand,
 * and a second within 0.4 seconds hands it to player 0's MovePlayerTile coroutine. A drag follows
 * the finger, reparenting the tile to the board outside the owner's hand rectangle and back to
 * myParent inside it.
 */
using UnityEngine;
using System.Collections;

public enum PLAYERS_TURN_ORDER {
    Clockwise,
    CounterClockwise
}

public enum TILE_MATERIAL {
	Clear,
	Dark
}

public class TileControl : MonoBehaviour
{
	public bool draggable = false;
    public bool grabbed = false;
    /// <summary>
    /// Set by PlaceTileOnBoard; a fastened tile always reaches Release on mouse up, and a tap on it
    /// raises ChainControl.isToMove once it is no longer draggable.
    /// </summary>
    public bool fasten = false;
    public bool snaping = false;
	/// <summary>
	/// Index into GameManager.Players choosing whose canDrag, handRect and SetDrag apply to this
	/// tile.
	/// </summary>
	public int ownedByPlayer = 0;
	/// <summary>
	/// Hand parent the tile returns to in Restore, Restore2 and when a drag re-enters the hand
	/// rectangle.
	/// </summary>
	public Transform myParent = null;
    public TILE_DIRECTION direction = TILE_DIRECTION.NORTH;
    public TILE_FACE face = TILE_FACE.SIDE;
    /// <summary>
    /// Height a held tile is kept at: world y over the board, local y in the hand.
    /// </summary>
    public float grabOffsetY = 4;
    /// <summary>
    /// Lerp rate for every Update animation: at 10 and 60 fps each frame closes about a sixth of
    /// the remaining gap.
    /// </summary>
    public float kSpeed = 10;
    public float kDragSpeed = 15;
	public float minVelocity = 5;
	public float angleRange = 5;
	public float distRange = 1;
	public bool useOffsetGrab = false;
	//to store the location of the tile after look at input
    public Vector3 initialLocalPosition = Vector3.zero;
    private Vector3 initialAngles = Vector3.zero;
    public AudioClip placedClip = null;
    public AudioClip slideClip = null;

    private Renderer myRenderer = null;
    private Transform myTransform = null;
    private Transform board = null;
	private AudioSource myAudio = null;
    /// <summary>
    /// Shared by MoveTileTo and MoveTileToLocal and read as a world or a local position depending
    /// on which flag is set, so a later call replaces the earlier target.
    /// </summary>
    private Vector3 targetPos = Vector3.zero;
    private Vector3 targetRot = Vector3.zero;
    private Vector3 targetScale = Vector3.zero;
    private Vector2 prevMousePos = Vector2.zero;
    /// <summary>
    /// Not a frame time: the Time.time of the last first tap or reparent, used for the 0.4 s
    /// double-tap window and the 0.1 s delay before the renderer reappears.
    /// </summary>
    private float deltaTime = 0;
    public bool animatePos = false;	
	public bool animateLocalPos = false;	
	public bool animateRot = false;
	public bool animateLocalRot = false;
	public bool animateScale = false;
	/// <summary>
	/// Set by a first tap; OnMouseDrag and OnMouseUp act only while it holds.
	/// </summary>
	private bool clickedOnce = false;
	/// <summary>
	/// Blocks all tap and drag handling until Restore, Restore2 or PlaceTileOnBoard clears it.
	/// </summary>
	private bool wasDoubleClick = false;
	private bool isDragging = false;
	/// <summary>
	/// Raised when a dragged tile is released; it blocks input until a later local move and local
	/// rotation both finish and DelayRestore's 0.2 s pass.
	/// </summary>
	private bool isRestoring = false;
	private bool clicked = true;
	private bool touchedForRotation = false;
	
	private Vector3 _rotation = Vector3.zero;
	private Vector3 _screenSpace = Vector3.zero;
	private Vector3 _offsetPos = Vector3.zero;
    private Vector3 _lastPos = Vector3.zero;
    /// <summary>
    /// Eased angles kept apart from the transform, so the lerp never rereads eulerAngles, which
    /// Unity returns normalised to 0 to 360.
    /// </summary>
    private Vector3 _lastRot = Vector3.zero;
	private float _theta = 0;
    private Vector3 _mousePos = Vector3.zero;
    /// <summary>
    /// True while the touch is outside the owner's hand rectangle; its changes trigger reparenting
    /// to or from the board.
    /// </summary>
    private bool _hasLeft = false;
	/// <summary>
	/// Once set, a board drag pins the tile's y to grabOffsetY; cleared when the touch re-enters
	/// the hand.
	/// </summary>
	private bool _animEnded = false;
	
	
	public bool isAnimatingPos()
	{
		return animatePos || animateLocalPos ? true : false;
	}
	
	
	public Rect GetRect()
	{
		// direction follows targetRot, so the rectangle reflects a queued rotation before the tile
		// has actually turned.
		return Helpers.GameObjData.GetTileRect(myTransform.position,
		                                       GUISettingss.tileSize,
		                                       direction,
		                                       true);
	}
	
	
	/// <summary>
	/// Can run before Start: caches components and records the current local pose as the rest pose;
	/// direction comes from targetRot, not from the transform.
	/// </summary>
	public void Init()
	{
		if (myTransform == null)
			myTransform = transform;
		
		myRenderer = renderer;
		
		if (myAudio == null)
			myAudio = audio;
	
		initialLocalPosition = myTransform.localPosition;
		initialAngles = myTransform.localRotation.eulerAngles;
		
		AsignDirection();
	}
    
    public IEnumerator Start()
    {
		myTransform = transform;
		myRenderer = renderer;
		myAudio = audio;
		
		draggable = false;
		grabbed = false;
		fasten = false;
		snaping = false;

		// One frame passes before Board is found, so board is null during the first frame; nothing
		// follows the two-second wait.
		yield return null;

        board = GameObject.Find("Board").transform;

	    yield return new WaitForSeconds(2);
	}
	
	public void Update()
	{
		// The world animation wins: while animatePos is set the local branch is skipped, and
		// arrival clears both flags.
		if (animatePos)
		{
			myTransform.position = Vector3.Lerp(myTransform.position, targetPos, Time.deltaTime * kSpeed);
			if (Mathf.Abs(Vector3.Magnitude(myTransform.position - targetPos)) <= Helpers.Utilities.Epsilon)
			{
                myTransform.position = targetPos;
                initialLocalPosition = myTransform.localPosition;
				animatePos = false;
				animateLocalPos = false;
			}
		}
		else if (animateLocalPos)
		{
			myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, targetPos, Time.deltaTime * kSpeed);
            if (myTransform.position.y < 0)
            {
                Vector3 tmpVec = myTransform.position;
                tmpVec.y = 0;
                myTransform.position = tmpVec;
            }
			if (Mathf.Abs(Vector3.Magnitude(myTransform.localPosition - targetPos)) <= Helpers.Utilities.Epsilon)
			{
				myTransform.localPosition = targetPos;
				initialLocalPosition = myTransform.localPosition;
				animateLocalPos = false;
				animatePos = false;
                
                // Whichever local animation finishes second starts DelayRestore, so isRestoring
                // clears only after both are done.
                if (isRestoring && !animateLocalRot)
                    StartCoroutine(DelayRestore());
			}
		}
		
		if (animateRot)
		{
			_lastRot = Vector3.Lerp(_lastRot, targetRot, Time.deltaTime * kSpeed);
			myTransform.eulerAngles = _lastRot;
			if (Mathf.Abs(Vector3.Magnitude(_lastRot - targetRot)) <= Helpers.Utilities.Epsilon)
			{
                // A target of 359.8 is stored as 0 once reached, so the next turn starts from 0.
                if (targetRot.y == 359.8f)
                    targetRot.y = 0;
                
                myTransform.eulerAngles = targetRot;
                animateRot = false;
			}
		}
		else if (animateLocalRot)
		{
			_lastRot = Vector3.Lerp(_lastRot, targetRot, Time.deltaTime * kSpeed);
			Quaternion tmpRot = myTransform.localRotation;
			tmpRot.eulerAngles = _lastRot;
			myTransform.localRotation = tmpRot;
			if (Mathf.Abs(Vector3.Magnitude(_lastRot - targetRot)) <= Helpers.Utilities.Epsilon)
			{
                
                if (targetRot.y == 359.8f)
                    targetRot.y = 0;
                
				tmpRot = myTransform.localRotation;
				tmpRot.eulerAngles = targetRot;
				myTransform.localRotation = tmpRot;
				animateLocalRot = false;
                
                if (isRestoring && !animateLocalPos)
                    StartCoroutine(DelayRestore());
			}
		}
		
		if (animateScale)
		{
			myTransform.localScale = Vector3.Lerp(myTransform.localScale, targetScale, Time.deltaTime * kSpeed);
			if (Vector3.Distance(myTransform.localScale, targetScale) <= Helpers.Utilities.Epsilon)
			{
				myTransform.localScale = targetScale;
				animateScale = false;
			}
		}
	}
	
	
	public IEnumerator DelayRestore()
	{
		yield return new WaitForSeconds(0.2f);
		isRestoring = false;
	}
    
    public void OnMouseOver()
    {
    }

    public void OnMouseExit()
    {
    }
	
    public void OnMouseDown()
    {
		// Ignored during a restore and after a double tap, so a tile being handed to
		// MovePlayerTile cannot be grabbed again.
		if (!isRestoring && !wasDoubleClick)
			Activate();
    }
	
    public void OnMouseDrag()
    {
        if (!isRestoring && !wasDoubleClick && clickedOnce)
			Drag();
    }
	
    public void OnMouseUp()
    {
		// A fastened tile always reaches Release, so the ChainControl.isToMove raised on its tap
		// is cleared.
		if (fasten || (!isRestoring && !wasDoubleClick && clickedOnce))
			Release();
    }
	
	public void Activate()
	{
		// Checks Players[0] only when sPlayerIndex is 0; other owners are gated by the canDrag
		// check below.
		if (GameManager.sPlayerIndex == 0)
			if (!GameManager.Players[0].canDrag)
				return;
		
        if (fasten && !draggable)
            ChainControl.isToMove = true;
        
		// Any running animation, scale included, makes a tap do nothing beyond the chain flag
		// above.
		if (GameManager.Players[ownedByPlayer].canDrag && draggable)
			if (!animatePos && !animateRot &&
			    !animateLocalPos && !animateLocalRot && !animateScale)
			{
				CameraControl.blockInputs = true;
				if (clickedOnce)
				{
					// Second tap within 0.4 s of the first and not mid-drag: taps at 3.00 and 3.30
					// s make a double tap, while at 3.50 s the second counts as a new first tap
					// and restarts the window.
					if (Time.time - deltaTime < 0.4f && !isDragging)
					{
						animatePos = false;
						animateLocalPos = false;
						animateRot = false;
						animateLocalRot = false;
						animateScale = false;
						
						wasDoubleClick = true;
						CameraControl.blockInputs = false;
						
						// Dragging for player 0 stays off until Restore2 turns canDrag back on.
						GameManager.Players[0].canDrag = false;
						GameManager.Players[0].StartCoroutine(GameManager.Players[0].MovePlayerTile(gameObject, (board.GetComponent(typeof(CBoard)) as CBoard)));
						
		                clickedOnce = false;
		                return;
					}
				}
				if (!wasDoubleClick)
				{
                    // Snaps the tile back into the hand at its rest pose before each first tap.
                    Restore2();
                    
					clickedOnce = true;
                    deltaTime = Time.time;
                    
					collider.isTrigger = true;
					grabbed = true;
	                prevMousePos = Input.GetTouch(0).position;
					
					// Stores the gap from the touch point to the tile so the tile keeps that
					// offset instead of jumping under the finger.
					if (useOffsetGrab)
					{
						Vector3 tmpCameraView = Camera.main.WorldToViewportPoint(myTransform.position);
						Vector3 tmp = Camera.main.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x,
				                                                                 Input.GetTouch(0).position.y,
				                                                                 tmpCameraView.z));
                    	_offsetPos = myTransform.position - tmp;
					}
				}
			}
	}
    
    public void Drag()
    {		
        // prevMousePos updates on every call, so dragging starts only when a single frame's
        // movement exceeds 6 pixels; slower motion never starts a drag.
        if (!fasten && !isDragging)
            if (Vector2.Distance(prevMousePos, Input.GetTouch(0).position) > 6)
		    {
                isDragging = true;
                GameManager.Players[ownedByPlayer].SetDrag(gameObject);
            }
		
        prevMousePos = Input.GetTouch(0).position;
        if (grabbed && draggable && isDragging)
        {
			Vector2 mouse = Input.GetTouch(0).position;
            float yAdjust = 0;
            Vector3 adjustTile = Vector3.zero;
			Vector3 screenSpaceRot = Vector3.zero;
            
			_lastPos = myTransform.position;
			// Screen depth of the tile, used as z so ScreenToWorldPoint maps the touch onto the
			// tile's depth.
			_screenSpace = Camera.main.WorldToViewportPoint(_lastPos);
			_screenSpace = Camera.main.ViewportToScreenPoint(_screenSpace);
            
			if (!GameManager.Players[ownedByPlayer].handRect.Contains(mouse))
			{
                if (!_hasLeft)
                {
                    // The renderer hides on each reparent and returns 0.1 s after deltaTime at the
                    // end of Drag, hiding the jump in scale and parent.
                    myRenderer.enabled = false;
                    _hasLeft = true;
                    
                    screenSpaceRot = myTransform.localRotation.eulerAngles;
                    screenSpaceRot.z = 0;
                    screenSpaceRot.x = 0;
                    
                    LocalRotateTileTo(screenSpaceRot);
                    
                    
                    myTransform.parent = board;
                    myTransform.localScale = Vector3.one;
                    
                    deltaTime = Time.time;
                    myRenderer.castShadows = true;
                }
                else if (myTransform.parent != board
                    || myTransform.localScale.x < 1)
                {
                    deltaTime = Time.time;
                    
                    myRenderer.enabled = false;
                    myTransform.parent = board;
                    myTransform.localScale = Vector3.one;
                    myRenderer.castShadows = true;
                }
				
				
				_mousePos = Camera.main.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, _screenSpace.z));
				yAdjust = _mousePos.y;
                yAdjust = Mathf.Lerp(yAdjust, grabOffsetY, Time.deltaTime * kSpeed * 5);

                adjustTile = new Vector3(_mousePos.x,
				                         grabOffsetY,
				                         _mousePos.z) + _offsetPos;
                
                if (wasDoubleClick)
            	    return;
    			
				// On the first board frame a positive _offsetPos.y lifts the tile above
				// grabOffsetY; after that _animEnded is set and y stays pinned at grabOffsetY.
				if (adjustTile.y < grabOffsetY || _animEnded)
				{
					adjustTile.y = grabOffsetY;
					_animEnded = true;
				}
				
				if (adjustTile.y >= grabOffsetY && !_animEnded)
					_animEnded = true;
				
				myTransform.position = adjustTile;
				
				
				// ask the Board whether it is the first Turn,
                // to allow the player to rotate the tile
                if (touchedForRotation &&
                    (board.GetComponent(typeof(CBoard)) as CBoard).isFirstTurn)
                {
                    float tempyRot = myTransform.localRotation.eulerAngles.y;
                    if (tempyRot < 0)
                        tempyRot = tempyRot + 360;
                
                    if (tempyRot < 90)
                        tempyRot = 90;
                    else if (tempyRot < 180)
                        tempyRot = 180;
                    else if (tempyRot < 270)
                        tempyRot = 270;
                    else
                        tempyRot = 0;
                    
                    LocalRotateTileTo(new Vector3(0, tempyRot, 0));
                    touchedForRotation = false;
                }
			}
			else 
			{
                if (_hasLeft)
                {
                    // Re-entering the hand: flatten the rotation, reparent, and grow from 0.9 to
                    // full scale.
                    _hasLeft = false;
                    initialAngles = Vector3.zero;
                    LocalRotateTileTo(initialAngles);
                    
                    myTransform.parent = myParent;
                    myTransform.localScale = Vector3.one * 0.9f;
                    ScaleTo(1);
                    
                    myRenderer.enabled = false;
                    
                    deltaTime = Time.time;
                    
                    // Places the tile at the touch, then fixes local y to grabOffsetY, z to -6 and
                    // x to 8 with the sign opposite to its current x: 3.2 gives -8, while -1 or 0
                    // gives 8.
                    myTransform.position = Camera.main.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, _screenSpace.z));
                    Vector3 handPos = myTransform.localPosition;
                    handPos.y = grabOffsetY;
                    myTransform.localPosition = handPos;
                    handPos = myTransform.localPosition;
                    handPos.z = -6;
                    myTransform.localPosition = handPos;
                    handPos = myTransform.localPosition;
                    handPos.x = 8 * (myTransform.localPosition.x>0? -1: 1);
                    myTransform.localPosition = handPos;
                    
                    _animEnded = false;
                    myRenderer.castShadows = false;
                }
				
                if (wasDoubleClick)
            	    return;
                
                
                _mousePos = Camera.main.ScreenToWorldPoint(new Vector3(mouse.x, mouse.y, _screenSpace.z));
                myTransform.position = Vector3.Lerp(myTransform.position,
					                                _mousePos, Time.deltaTime * kDragSpeed);
						
                Vector3 dragPos = myTransform.localPosition;
                dragPos.y = grabOffsetY;
                myTransform.localPosition = dragPos;
			}
			
			
			if (!myRenderer.enabled)
                if (Time.time - deltaTime > .1f)
                    myRenderer.enabled = true;
        }
    }
    
    /// <summary>
    /// Lets the chain go, then is ignored for the player at sPlayerIndex while that player can't
    /// drag.
    /// </summary>
    public void Release()
    {
        if (fasten)
            ChainControl.isToMove = false;
        
		if (ownedByPlayer == GameManager.sPlayerIndex)
			if (!GameManager.Players[ownedByPlayer].canDrag)
				return;
        
        // Only a draggable tile is dropped; a fastened one gets just the chain flag cleared above.
        if (draggable)
        {
            _hasLeft = false;
            grabbed = false;
            collider.isTrigger = false;

            CameraControl.blockInputs = false;
            myRenderer.enabled = true;
            if (isDragging)
            {
                GameManager.Players[ownedByPlayer].hasReleasedTile = true;
                isDragging = false;
                isRestoring = true;
            }
            
        }
    }
    
    /// <summary>
    /// Animated counterpart of Restore2 that waits one frame first; its local move and local
    /// rotation together clear isRestoring through DelayRestore once both finish.
    /// </summary>
    public IEnumerator Restore()
    {
		yield return null;
	    myRenderer.castShadows = false;
	    myTransform.parent = myParent;
	    ScaleTo(1.0f);
				
	    //temporal move
		initialLocalPosition.y = 0;
        // Slides, with its sound, to the rest position whose stored y was just zeroed.
        MoveTileToLocal(initialLocalPosition, true);
		initialAngles = Vector3.zero;
        LocalRotateTileTo(initialAngles);
		wasDoubleClick = false;
		clickedOnce = false;
    }

    public void Restore2()
    {
        myRenderer.castShadows = false;
        GameManager.Players[0].canDrag = true;
        myTransform.parent = myParent;
        myTransform.localScale = Vector3.one;
        
        //temporal move
        initialLocalPosition.y = 0;
        myTransform.localPosition = initialLocalPosition;
        initialAngles = Vector3.zero;
        myTransform.localRotation = Quaternion.Euler(initialAngles);
        wasDoubleClick = false;
        clickedOnce = false;
    }
	
	public void MoveTileTo(Vector3 position)
	{
		animatePos = true;
		targetPos = position;
	}
	
	public void MoveTileToLocal(Vector3 position, bool withSound)
	{
		animateLocalPos = true;
		targetPos = position;
		
		if (withSound)
			myAudio.PlayOneShot(slideClip, GUISettingss.volumeFX);
	}
	
	public void RotateTileTo(Vector3 rotation)
	{
		animateRot = true;
		// Easing starts from the current world angles, while direction updates at once, before the
		// tile turns.
		_lastRot = myTransform.eulerAngles;
		targetRot = rotation;
		
		AsignDirection();
	}
	
	public void LocalRotateTileTo(Vector3 rotation)
	{
		animateLocalRot = true;
		_lastRot = myTransform.localRotation.eulerAngles;
		targetRot = rotation;
		
		AsignDirection();
	}
	
	public void ScaleTo(float newScale)
	{
		animateScale = true;
		targetScale = Vector3.one * newScale;
	}
    
    public void AsignDirection()
    {
        direction = Helpers.Utilities.ConvertAnglesToDirection(targetRot);
    }
    
    public void AsignSelfDirection()
    {
        targetRot = myTransform.eulerAngles;
        AsignDirection();
    }

    private void RotateTile(float theta, AXIS alongAxis)
    {
        // Instant: overwrites one local euler axis with theta and keeps the other two.
        Vector3 temp = myTransform.localRotation.eulerAngles;
        Vector3 adjustTile = Vector3.zero;
        
        switch(alongAxis)
        {
            case AXIS.X:
                adjustTile = new Vector3(theta, temp.y, temp.z);
                break;
            case AXIS.Y:
                adjustTile = new Vector3(temp.x, theta, temp.z);
                break;
            case AXIS.Z:
                adjustTile = new Vector3(temp.x, temp.y, theta);
                break;
        }
	
		Quaternion tmpRot = myTransform.localRotation;
		tmpRot.eulerAngles = adjustTile;
		myTransform.localRotation = tmpRot;
    }

    public void FlipTile(TILE_FACE face)
    {
        // Instant face change: SIDE sets local z to 180, EDGE to 0.
        this.face = face;
        switch(face)
        {
            case TILE_FACE.SIDE:
                RotateTile(180, AXIS.Z);
                break;
            case TILE_FACE.EDGE:
                RotateTile(0, AXIS.Z);
                break;
            default:
                break;
        }
    }

    public void FlipTile(TILE_DIRECTION direction)
    {
        // Instant turn on local y: NORTH 0, EAST 90, SOUTH 180, WEST 270; direction is set
        // directly and targetRot is left untouched.
        this.direction = direction;
        switch(direction)
        {
            case TILE_DIRECTION.NORTH:
                RotateTile(0, AXIS.Y);
                break;
            case TILE_DIRECTION.SOUTH:
                RotateTile(180, AXIS.Y);
                break;
            case TILE_DIRECTION.EAST:
                RotateTile(90, AXIS.Y);
                break;
            case TILE_DIRECTION.WEST:
                RotateTile(270, AXIS.Y);
                break;
            default:
                break;
        }
    }

    public void FlipTileTo(TILE_FACE face)
    {
        // Animated face change that also shows the tile and calls ChangeTurnMaterial(true) on its
        // CTile.
        this.face = face;
        renderer.enabled = true;
        (gameObject.GetComponent(typeof(CTile)) as CTile).ChangeTurnMaterial(true);
        switch(face)
        {
            case TILE_FACE.SIDE:
                LocalRotateTileTo(new Vector3(0, 0, 180));
                break;
            case TILE_FACE.EDGE:
                if (GUISettingss.iPlayerCount == 2)
                    LocalRotateTileTo(Vector3.zero);
                else
                    LocalRotateTileTo(ownedByPlayer%2 != 0? myTransform.localRotation.eulerAngles + new Vector3(180, 0, 0) : Vector3.zero);
                break;
            default:
                break;
        }
    }

    public void FlipTileTo(TILE_DIRECTION direction)
    {
        // Early return when already facing that way, so no animation starts.
        if (this.direction == direction)
            return;
        
        TILE_DIRECTION oldDir = this.direction;
        this.direction = direction;
		
        Vector3 temp = myTransform.eulerAngles;
        
        switch (direction)
        {
            case TILE_DIRECTION.NORTH:
                // From WEST, aiming at 359.8 makes the euler lerp run from 270 to 359.8, a quarter
                // turn, instead of sweeping back from 270 to 0.
                RotateTileTo(new Vector3(0, oldDir == TILE_DIRECTION.WEST? 359.8f : 0, 0));
                break;
            case TILE_DIRECTION.SOUTH:
                RotateTileTo(new Vector3(0, 180, 0));
                break;
            case TILE_DIRECTION.EAST:
                RotateTileTo(new Vector3(0, 90, 0));
                break;
            case TILE_DIRECTION.WEST:
                if (oldDir == TILE_DIRECTION.NORTH)
                {
                    // From NORTH the current y is first set to 359.8, so the lerp goes from 359.8
                    // down to 270 rather than up from 0.
                    Vector3 tmpVec = myTransform.eulerAngles;
                    tmpVec.y = 359.8f;
                    myTransform.eulerAngles = tmpVec;
                }
                RotateTileTo(new Vector3(0, 270, 0));
                break;
            default:
                break;
        }
    }

    public void RandomFlipDirection()
    {
        // Integer Random.Range excludes the maximum, giving 0 to 3, one value per direction, each
        // applied instantly.
        int rnd = Random.Range(0, 4);
        switch(rnd)
        {
            case 0:
                FlipTile(TILE_DIRECTION.NORTH);
                break;
            case 1:
                FlipTile(TILE_DIRECTION.SOUTH);
                break;
            case 2:
                FlipTile(TILE_DIRECTION.EAST);
                break;
            case 3:
                FlipTile(TILE_DIRECTION.WEST);
                break;
            default:
            break;
        }
    }
    
    public void FastenTileToBoard()
    {
        // The placement sound plays only for bot players or a double-tap placement.
        PlaceTileOnBoard(GameManager.Players[ownedByPlayer].isBotPlayer || wasDoubleClick);
    }
	
    public void PlaceTileOnBoard(bool withSound)
    {
		// Ends dragging for good and clears tap state, so the tile takes no further grab.
		fasten = true;
		draggable = false;
		wasDoubleClick = false;
		clickedOnce = false;
		grabbed = false;

        if (withSound)
            myAudio.PlayOneShot(placedClip, GUISettingss.volumeFX);
    }
	
	/// <summary>
    /// Places the tile onto the board, moving it to a spot.
    /// </summary>
    public void PlaceOnBoardAt(Vector3 pos)
    {
        PlaceTileOnBoard(false);
        MoveTileTo(pos);
    }
	
	
	public void PlayTileSound()
    {
        myAudio.PlayOneShot(placedClip, GUISettingss.volumeFX);
    }
	
	public void PlaySlideSound()
    {
        myAudio.PlayOneShot(slideClip, GUISettingss.volumeFX);
    }
}
