/*
 * Drags a group of chain tiles across the table while the static `isToMove` flag is set. On the
 * first flagged frame it finds the extreme children on the x and z axes and records the offset
 * between the touch's world point and the object. Later frames follow the touch, keeping the group
 * within a radius. When the flag clears, the group's height is reset to zero.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ChainControl : MonoBehaviour {
	
	public static bool isToMove;
	
	public float maxRadius;
	private Transform myTransform;
	private Vector3 screenSpace, offsetVect, pointVect, dirVect;
	private float movSpeed = 70;
	private bool hasStarted, isGoingBack;
	private Transform[] limits;
	private Vector3 compareVect;

	
	public void Start () {
		myTransform = transform;
		limits = new Transform[4];
		// A chain tile pressed when the level was left never got its release.
		isToMove = false;
	}
	
	public void Update () {

		if (isToMove) {
			if(!hasStarted) {
				// `FindLimits` must run before `Move`, because `Move` reads every `limits` entry;
				// the group therefore needs at least one child.
				FindLimits();
				hasStarted = true;
				Vector2 touchPos = Input.GetTouch(0).position;
				screenSpace = Camera.main.WorldToViewportPoint(myTransform.position);
				offsetVect = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x,touchPos.y,screenSpace.z)) - myTransform.position;
				isGoingBack = false;
			}
			else Move();
		}
		else if (hasStarted) {
			hasStarted = false;
			myTransform.position = new Vector3(myTransform.position.x, 0f, myTransform.position.z);
		}
	}
	
	public void FindLimits () {
		int i = 0;
		for(i = 0; i < 4; i++ ) limits[i] = null;
		
		foreach (Transform child in transform){
		    // The slots hold the children with the largest x, smallest x, largest z and smallest z
		    // local positions, in that order; one child may fill several slots.
		    if (limits[0] == null || child.localPosition.x > limits[0].localPosition.x) limits[0] = child;
		    if (limits[1] == null || child.localPosition.x < limits[1].localPosition.x) limits[1] = child;
		    if (limits[2] == null || child.localPosition.z > limits[2].localPosition.z) limits[2] = child;
		    if (limits[3] == null || child.localPosition.z < limits[3].localPosition.z) limits[3] = child;
		}
	}
	
	public void Move() {
		// Dragging applies only on player 0's turn and only while that player can drag.
		if (GameManager.sPlayerIndex == 0 && GameManager.Players[0].canDrag){
			
			Vector2 touchPos = Input.GetTouch(0).position;
			screenSpace = Camera.main.WorldToViewportPoint(myTransform.position);
			pointVect = Camera.main.ScreenToWorldPoint(new Vector3(touchPos.x,touchPos.y,screenSpace.z)) - offsetVect;
		   
			int i = 0;
			for(i = 0; i < 4; i++ ) {
				compareVect = pointVect + limits[i].localPosition;
				// When an extreme child's offset, added to the new position, lies beyond
				// `maxRadius` from the world origin, the position is pulled back along that
				// direction. For example, with a radius of 10, a position of (12,0,0) and a child
				// at (2,0,0): 14 is scaled to 10, so the position becomes (8,0,0).
				if (compareVect.magnitude > maxRadius) {
					compareVect = compareVect.normalized * maxRadius;
					pointVect = compareVect - limits[i].localPosition;
				}
			}
			
			// Don't allow vertical movement
			pointVect.y = 0;
			
			myTransform.position = pointVect;
		}
	}
}
