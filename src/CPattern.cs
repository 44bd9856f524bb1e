using UnityEngine;

using Helpers;

/// <summary>
/// Six rectangles placed around a tile. Indices 0 to 4 are w by w squares and index 5 is the larger
/// rot piece. IsPatternCleared reads index 5 directly, so rectCount must stay at least 6.
/// </summary>
[System.Serializable]
public class CPattern //TILE PATTERN MESASERS
{ 

    public TILE_DIRECTION orientation;  //THIS IS THE PATTERN DIRECTION NOT THE TILE DIRECTION IT IS CONNECTED TO
    private float w;
    private float h;
    public int rectCount;         //number of rectangles the pattern consists of
    public Rect[] rects;        //rects for tile pattern
    private Vector2[] centers;    //vectors of rect centers
    public bool[] flags;          //flag of each rectangle if that rect has been intersected with passed the tile

    // CONSTRUCTORS ////////////////////////////////////////
    //CLASS INITIALIZER 
    public CPattern()
    {
        // Create sizes rects, centers and flags from this value, so it must be set before Create
        // and not changed after.
        rectCount = 6;
        
    }
    
    // FUNCTIONS  ////////////////////////////////////////////
    // PATTERN FUNCTIONS //////////////////////////////////////////////////////////////////////////////////////////
    // PATTERN FUNCTIONS //////////////////////////////////////////////////////////////////////////////////////////
    
    //RESET FLAGS
    public virtual void ResetFlags()
    {
        // Needs the flags array from Create; called before that, it throws.
        for(int flag=0; flag<rectCount;flag++)
            flags[flag]=false;
    }

    //CHECK IF THE PATTERN IS COMPLETE TO CLEAR THE DOUBLE TILE 
    public virtual bool IsPatternCleared(bool isDouble)
    {
        int successCount = 0;   //flag count for completeness
        bool status = false;    //completeness value

        for(int flag=0;flag<rectCount;flag++)
            if(flags[flag]==true)
                successCount++;

        // A double tile clears once at least three rectangles have been touched.
        if(isDouble)
        {
            if(successCount > 2) 
                status=true;
        }
        else
        {
           // A single tile clears when the rot piece is touched, or when at least rectCount-2
           // rectangles are, which is 4 of 6.
           if(flags[5]==true) //IF THE ROT IS INTERSECTED THE TILE IS CLEARED ANYWAY
                status = true;
            else if(successCount >= rectCount-2 )
                status = true;
        }
        // Flags build up over IntersectsRect calls, so each check uses them up and the next one
        // starts from zero.
        ResetFlags(); //reset flags for next checking
        return status;  
    }

    //PATTERN INITIALIZER MUST BE CALLED AFTER INITIALIZE PATTERN
    public virtual void Create( float width, TILE_DIRECTION direction )
    {
        rects = new Rect[rectCount];
        centers = new Vector2[rectCount];
        flags = new bool[rectCount];

        orientation = direction;
        // Centers are offsets from the tile centre in board x and z. With width 10, h is 20 and
        // EAST gives (0,20), (-10,10), (10,10), (-20,0), (20,0), (0,10). An orientation outside
        // the four leaves every center at zero.
        w = width; h=width*2;

        //FOR TILE EAST AND WEST DIRECTION
        if(orientation == TILE_DIRECTION.EAST)
        {
            centers[0] = new Vector2(0, h);
            centers[1] = new Vector2(-w, w);
            centers[2] = new Vector2(w, w);
            centers[3] = new Vector2(-h, 0);
            centers[4] = new Vector2(h, 0);
            centers[5] = new Vector2(0, w);
        }
        //FOR TILE NORTH AND SOUTH
        else if(orientation == TILE_DIRECTION.NORTH)
        {
            centers[0]= new Vector2(h, 0);
            centers[1]= new Vector2(w, w);
            centers[2]= new Vector2(w, -w);
            centers[3]= new Vector2(0, h);
            centers[4]= new Vector2(0, -h);
            centers[5]= new Vector2(w, 0 );
        }
        //FOR TILE WEST AND EAST DIRECTION
        else if(orientation == TILE_DIRECTION.WEST)
        {
            centers[0] = new Vector2(0, -h);
            centers[1] = new Vector2(-w, -w);
            centers[2] = new Vector2(w, -w);
            centers[3] = new Vector2(-h, 0);
            centers[4] = new Vector2(h, 0);
            centers[5] = new Vector2(0, -w);
        }
        //FOR TILE SOUTH AND NORTH DIRECTION
        else if(orientation == TILE_DIRECTION.SOUTH)
        {

            centers[0] = new Vector2(-h, 0);
            centers[1] = new Vector2(-w, w);
            centers[2] = new Vector2(-w, -w);
            centers[3] = new Vector2(0, h);
            centers[4] = new Vector2(0, -h);
            centers[5] = new Vector2(-w, 0 );
        }

        //INITIALIZE RECTS
        for(int i=0; i<rectCount;i++)
        {
            flags[i]=false;
            // The rot piece is 1.5w along x for EAST and WEST, and 1.5w along y otherwise.
            if(i<5)
                rects[i] = new Rect(0, 0, w, w); //they are the same size
            else //initialize the rot piece
            {
                //IF ROT IS ON THE NORTH OR THE SOUTH SIDE INIT IT'S HEIGHT
                if(orientation == TILE_DIRECTION.EAST || orientation == TILE_DIRECTION.WEST  )
                    rects[i] = new Rect(0, 0, w*1.5f, w );
                //IF ROT IS ON THE EAST OR THE WEST SIDE INIT IT'S WIDTH
                else
                    rects[i] = new Rect(0, 0, w,  w*1.5f);
            }

            // Set after the size so each rect is placed by its centre, not by its corner.
            rects[i].center = centers[i];
        }
    }
    // MOVE PATTERN FUNCTIONS //////////////////////////////////////////////////
    // MOVE PATTERN FUNCTIONS //////////////////////////////////////////////////

    //move pattern according to it's containing tiles center and it's direction to right place
    public virtual void MovePatternAt(Vector3 position, TILE_DIRECTION direction, CHAIN_POS POS, bool isDouble  )
    {
        Color debugColor = new Color();
        if(POS == CHAIN_POS.FIRST)
            debugColor = Color.red;
        else if(POS == CHAIN_POS.LAST)
            debugColor = Color.blue;
        
        Vector2 tempCenter = Vector2.zero;  //temp vector for storing new position
        Vector2 additionalPos = Vector2.zero; // additional translation according to tile direction
        

        //RECALCULATE EACH RECT'S CENTER AND ASSIGN THE NEW POSITION
        for(int i=0; i<rectCount;i++)
        {           

            // Shifts half a width toward direction, doubled for a double tile. With w 10 and NORTH
            // that is (5,0), or (10,0) when double. Any other direction gives no shift.
            if(direction == TILE_DIRECTION.EAST)
                 additionalPos = new Vector2(0, w/2);
            else if(direction == TILE_DIRECTION.NORTH)
                 additionalPos = new Vector2(w/2, 0);
            else if(direction == TILE_DIRECTION.WEST)
                 additionalPos = new Vector2(0, -w/2);
            else if(direction == TILE_DIRECTION.SOUTH)
                 additionalPos = new Vector2(-w/2, 0);

            if(isDouble)
                additionalPos *= 2;
            

            //calulate new point for each center
            tempCenter = new Vector2(centers[i].x + position.x , centers[i].y + position.z);
            
                  

            
            rects[i].center = tempCenter+additionalPos; //assign new point for each rect

            if(SETTINGS.instance.OPTION_TILE_PATTERN_DEBUG)
                rects[i].DebugRect(debugColor, 3); //debug the rect for 3 seconds
        }
    }

    

     //returns flag to check if the pattern rect is completely inside the tile or some part of them or
    //outside of the tile
    public virtual void IntersectsRect(Rect tileRect)
    {
        // Each test rectangle is grown by this margin so a piece that only touches a tile edge
        // still counts.
        float epsilon = Utilities.Epsilon*2; //epsilon for rect checking
        Rect pieceRect = new Rect();

        for(int i=0; i<rectCount;i++)
        {       
            
            // Size is rebuilt from w and orientation to match what Create gave, plus the margin.
            if(i==5) //DIFFRENT RULE FOR THE PART ON THE TOP OF THE TILE
            {
                //IF ROT IS ON THE NORTH OR THE SOUTH SIDE INIT IT'S HEIGHT
                if(orientation == TILE_DIRECTION.EAST || orientation == TILE_DIRECTION.WEST  )
                    pieceRect = new Rect(0, 0, w*1.5f+epsilon, w+epsilon);
                //IF ROT IS ON THE EAST OR THE WEST SIDE INIT IT'S WIDTH
                else
                    pieceRect = new Rect(0, 0, w+epsilon, w*1.5f+epsilon);
            }
            else
                pieceRect = new Rect(0, 0, w+epsilon, w+epsilon); //have a little bias for rects            

            pieceRect.center = rects[i].center; //set rectangle of the piece to the center of pieces rect
            // A piece counts as touched when its centre or any corner lies inside tileRect. Flags
            // are only ever set here; ResetFlags clears them.
            if(tileRect.Contains(pieceRect.center)||
                tileRect.Contains( new Vector2(pieceRect.xMin, pieceRect.yMax) )||
                tileRect.Contains(new Vector2(pieceRect.xMin, pieceRect.yMin) )||
                tileRect.Contains(new Vector2(pieceRect.xMax, pieceRect.yMin)) ||
                tileRect.Contains(new Vector2(pieceRect.xMax, pieceRect.yMax)))
                flags[i]=true; //inst will be able to be checked more if there is a flag set for it
        }
        
    }

}
