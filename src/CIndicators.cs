/*
 * Builds three flat quad markers as children of this component: a large first marker, a
 * chain-start marker and a chain-end marker. Callers show, hide, move and rotate them, and read
 * each one's footprint as a Rect in the x–z plane. InitIndicators must run first: it sets names
 * and sizes, creates the quads, hides them and fills the half sizes. SetDirection records each
 * marker's direction, and GetRectOfIndicator reads it to decide whether width and height swap.
 * Slots 0, 1 and 2 of indicatorValues and directions belong to BigFirst, InitialChain and
 * EndChain.
 */
using UnityEngine;
[System.Serializable]
public class CIndicators : MonoBehaviour 
{
        /// <summary>
        /// InitIndicators indexes slots 0 to 2 directly, so count must be at least 3.
        /// </summary>
        public int count = 3; //elements length
        public CIndicatorValues[] indicatorValues; //Large first, Initial, End indicators
        public TILE_DIRECTION[] directions;
        public float yPos = 0.003f; //y position of indicators
        
        public GameObject BigFirst;
        public GameObject InitialChain; //initial cell
        public GameObject EndChain; //end

      
        public CIndicators()
        {
            // A new array of a class type holds null references. Each element must be filled
            // before InitIndicators reads it.
            indicatorValues = new CIndicatorValues[count];
        }
       

        //initializer for indicators must be called after SETTINGS object is initialized
        public virtual void InitIndicators(Vector3 tileSize)
        {
            // Every entry starts at the enum's default value until SetDirection writes it.
            directions = new TILE_DIRECTION[count];
            indicatorValues[0].name = GUISettingss.strFirstIndName;
            indicatorValues[1].name = GUISettingss.strInitialTileIndName;            
            // Slots 1 and 2 take the tile's x and z sizes so those markers match a tile's
            // footprint. Slot 0 keeps whatever size it already had.
            indicatorValues[1].width = tileSize.x;
            indicatorValues[1].height = tileSize.z;
            indicatorValues[2].name = GUISettingss.strLastTileIndName;            
            indicatorValues[2].width = tileSize.x;
            indicatorValues[2].height = tileSize.z;
            
            //Large first init
            int i = 0;                             
            // Each quad is built around its own origin; only the Move methods give it a real
            // position.
            BigFirst =  CreateIndicator ( 0, 0, indicatorValues[i].width, indicatorValues[i].height, 
                                            indicatorValues[i].material, indicatorValues[i].name);
            HideBigFirst();

            // The halves are taken after the sizes are final, because GetRectOfIndicator uses
            // width_2 and height_2.
            indicatorValues[i].SetHalves();
            ++i;

            //Initial Chain Indicator init            
            InitialChain =  CreateIndicator ( 0, 0, indicatorValues[i].width, indicatorValues[i].height, 
                                                indicatorValues[i].material, indicatorValues[i].name);            
            HideInitial();

            indicatorValues[i].SetHalves();
            ++i;





            //END CHAIN INDICATOR INIT
            EndChain = CreateIndicator ( 0, 0, indicatorValues[i].width, indicatorValues[i].height, 
                                            indicatorValues[i].material, indicatorValues[i].name);            
            HideEnd();

            indicatorValues[i].SetHalves();
            ++i;
            
            

        }

        //FIRST CHAIN INFO
        public virtual bool IsShowing(){
            // Returns true when any of the three renderers is enabled. Later checks are skipped
            // once one is found.
            bool res = BigFirst.transform.renderer.enabled; 
            if(!res)
                res = InitialChain.transform.renderer.enabled;
            if(!res)
                res = EndChain.transform.renderer.enabled;
            return res;
        }
        public virtual void ShowBigFirst(){BigFirst.transform.renderer.enabled = true;}
        public virtual void ShowInitial(){InitialChain.transform.renderer.enabled = true;}
        public virtual void ShowEnd(){EndChain.transform.renderer.enabled = true;}
        public virtual bool IsInitialShowing(){return InitialChain.transform.renderer.enabled;}
        public virtual bool IsEndShowing(){return EndChain.transform.renderer.enabled;}
        public virtual void MoveBigFirstAt(Vector3 position){
            // The fixed y of yPos also marks the object as placed for GetRectOfIndicator. Before
            // any move the object sits at y 0 and its rect is empty.
            BigFirst.transform.position = new Vector3(position.x, yPos, position.z); 
        }

        public virtual void MoveInitialAt(Vector3 position){
            InitialChain.transform.position = new Vector3(position.x, yPos, position.z);
        }

        public virtual void MoveEndAt(Vector3 position){
            EndChain.transform.position = new Vector3(position.x, yPos, position.z);
        }


        //FUNCTIONS
        public virtual Rect GetFirstRect(){ return GetRectOfIndicator(BigFirst, 0);}
        public virtual Rect GetInitialRect(){ return GetRectOfIndicator(InitialChain, 1);}
        public virtual Rect GetEndRect(){ return GetRectOfIndicator(EndChain, 2);}
        public virtual void HideBigFirst(){BigFirst.transform.renderer.enabled = false;}
        public virtual void HideInitial(){InitialChain.transform.renderer.enabled = false;}
        public virtual void HideEnd(){ EndChain.transform.renderer.enabled = false;}



        // CREATES AN INDICATOR WITH GIVEN PROPERTIES (CENTER, SIZE, MATERIAL)
        private GameObject CreateIndicator(float x, float y, float w, float h, Material material, string name)
        {
            //Create necessary arrays for vertices, uvs and index
            Vector3[] cornerPts = new Vector3[4];
            // Corners lie flat in the x–z plane. With the default 25 by 18 size, x runs from -12.5
            // to 12.5 and z from -9 to 9.
            cornerPts[0] = new Vector3(x-w/2, 0, y-h/2);
            cornerPts[1] = new Vector3(x-w/2, 0, y+h/2);
            cornerPts[2] = new Vector3(x+w/2, 0, y+h/2);
            cornerPts[3] = new Vector3(x+w/2, 0, y-h/2);
         
            Vector2[] uvs = new Vector2[] { new Vector2 (0,0), new Vector2(0,1), new Vector2(1,1), new Vector2(1,0)  };
         
            // The two triangles 0-1-2 and 0-2-3 cover the quad. Seen from above they wind
            // clockwise, which Unity treats as the front face.
            int[] indices = new int[] { 0,1,2, 0,2,3 };


            //create mesh for object
            Mesh IndMesh = new Mesh();
            IndMesh.vertices = cornerPts;
            IndMesh.uv = uvs;
            IndMesh.triangles = indices;
            IndMesh.RecalculateNormals();


            //CREATE GAME OBJECT
            GameObject indObj = new GameObject(  name, typeof (MeshRenderer), typeof (MeshFilter), typeof (MeshCollider));
            //INITIALIZE ITS COMPONENTS (MESH MATERIAL...)
            (indObj.GetComponent(typeof (MeshFilter)) as MeshFilter).mesh = IndMesh;
            
            indObj.transform.renderer.material = material;
            // The new object starts at the world origin, so parenting keeps it there until a Move
            // method places it.
            indObj.transform.parent = this.transform; 


            return indObj;
        }


        //SET DIRECTION OF INDICATOR OBJECT
        public virtual void SetDirection(TILE_DIRECTION direction, CHAIN_POS POS)
        {
            
            // A direction matching none of the four cases leaves the rotation at zero.
            Vector3 rot = Vector3.zero;

            //calculate its ROT
            if(direction == TILE_DIRECTION.NORTH || direction == TILE_DIRECTION.SOUTH )
                rot = new Vector3(0, 90, 0);
            else if(direction == TILE_DIRECTION.EAST || direction == TILE_DIRECTION.WEST)
                rot = Vector3.zero;


            // Any POS other than FIRST or LAST records the direction at index 0 and rotates no
            // object.
            int index = 0;
            //assign the new direction & relative object
            if(POS==CHAIN_POS.FIRST)
            {
                // Slot numbers match the order used in InitIndicators and the Get*Rect methods.
                index = 1;
                InitialChain.transform.eulerAngles = rot;
            }
            else if(POS==CHAIN_POS.LAST)
            {
                index = 2;
                EndChain.transform.eulerAngles = rot;
            }

            // GetRectOfIndicator later reads this stored direction.
            directions[index] = direction;
        }


        //INDICATOR RECT FUNCTIONS
        private Rect GetRectOfIndicator(GameObject indObj, int index)
        {
            float tempX = 0;
            float tempY = 0;
            float tempW = 0;
            float tempH = 0;
            Rect rect = new Rect();
            
            //if the indObj is visible
            if(indObj.transform.position.y == yPos)
            {
                // East and west keep width along x. North and south rotate the quad 90 degrees
                // about y, so width and height swap. For a 2 by 1 marker, north yields a 1-wide,
                // 2-tall rect.
                if(directions[index] == TILE_DIRECTION.EAST || directions[index] == TILE_DIRECTION.WEST)
                {
                    tempX = indObj.transform.position.x - indicatorValues[index].width_2;
                    tempY = indObj.transform.position.z + indicatorValues[index].height_2;
                    tempW = indicatorValues[index].width;
                    tempH = indicatorValues[index].height;
                }
                else if(directions[index] == TILE_DIRECTION.SOUTH || directions[index] == TILE_DIRECTION.NORTH)
                {
                    tempX = indObj.transform.position.x - indicatorValues[index].height_2;
                    tempY = indObj.transform.position.z + indicatorValues[index].width_2;
                    tempW = indicatorValues[index].height;
                    tempH = indicatorValues[index].width;
                }

                rect = new Rect(tempX, tempY, tempW, tempH);
            
                // Setting center moves the rect but keeps its size, so only tempW and tempH
                // survive from the lines above. A 2 by 1 east marker at x 5, z 3 gives x 4 to 6
                // and y 2.5 to 3.5.
                rect.center = new Vector2(indObj.transform.position.x, indObj.transform.position.z);
             }
            // An unplaced marker returns an all-zero Rect. A placed marker whose direction matches
            // neither branch returns a zero-size rect at its center.
            return rect;
        } 
}
