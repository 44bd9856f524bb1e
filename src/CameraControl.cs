/*
 * Orbits the camera around a target using touch input, either a one-finger drag to rotate or a
 * two-finger pinch to zoom. The static angles `x` and `y`, and the private distance, are the
 * shared state: input edits them in `LateUpdate`, and the transform is rebuilt only when one of
 * them changed since the last frame. `CenterCameraTo` computes a distance that frames a given
 * rectangle and sets a flag. `Update` then eases distance and angles back to the stored initial
 * pose until all three fall within epsilon. A coroutine re-derives the static `steps` from the
 * frame time every two seconds.
 */
using UnityEngine;
using System.Collections;
using System;

[System.Serializable]
public class CameraControl : MonoBehaviour {
	
	public Transform target;
	public int minDist = 15, maxDist = 50;
	public  static int MaxDist, miny = 40, maxy = 90, steps = 8;
	public static bool blockInputs;
	
	public int zoomSpeed = 15;
	public float kSpeed = 5, frameOffset = 10;
	public static float x,y;
	
	private float distance, prevx, prevy, prevDist, prevdistance;
	private bool restartPos = false;
	private Vector3 initialAngle;
	private Vector3 initialPosition;
	
	public void Start () {
		kSpeed = Mathf.Clamp(kSpeed, 1, 20);
		
		initialAngle = transform.eulerAngles;
		initialPosition = transform.position;
		x = initialAngle.y;
		y = initialAngle.x;
		distance = initialPosition.y;
		prevDist = initialPosition.y;
		// `steps` is fixed at 10 until the first `CheckSpeed` runs, two seconds after start.
		steps = 10;
		MaxDist = maxDist;
		StartCoroutine(RecurrentCheck());
	}
	
	public IEnumerator RecurrentCheck ()
	{
		for(;;){
			yield return new WaitForSeconds(2);
			CheckSpeed();
		}
	}
	
	public void CenterCameraTo(Rect area){
		// The visible height is the area height plus one tile depth (half times two) plus a
		// margin. The distance is that height divided by 2·tan(fov/2); for example, with a 60°
		// field of view, a height of 50 gives 50/1.155 ≈ 43.3, which rounds to 43, and the default
		// offset of 10 makes `maxDist` 53.
		float frustumHeight = area.height + GUISettingss.tileSize.z*0.5f*2 + frameOffset;
		float fovRad = Mathf.Deg2Rad * Camera.main.fieldOfView;
		float computedDist = frustumHeight / (2 * Mathf.Tan(fovRad/2));
		float verif = Mathf.Round(computedDist);
		
		initialPosition = new Vector3(initialPosition.x,verif, initialPosition.z);
		maxDist = (int)(verif + frameOffset);
		MaxDist = maxDist;
		restartPos = true;
	}
	
	public void CheckSpeed(){
		
		// `steps` is the number of frames in a quarter second; at 60 fps, 0.25/0.0167 ≈ 15, and it
		// is floored at 2.
		steps = (int)Mathf.Round(0.25f/Time.smoothDeltaTime);
		if (steps < 2) steps = 2;
	}
	
	public void Update(){
		
		if (restartPos){
			
			// Each frame lerps a fraction `deltaTime·kSpeed` of the remaining gap. Only when all
			// three values fall within epsilon does the pose snap exactly and the transition end.
			distance = Mathf.Lerp(distance, initialPosition.y, Time.deltaTime * kSpeed);
			x = Mathf.Lerp(x,initialAngle.y, Time.deltaTime * kSpeed);
			y = Mathf.Lerp(y,initialAngle.x, Time.deltaTime * kSpeed);

			if (CheckEndTransition()){
				restartPos = false;
				transform.position = initialPosition;
				x = initialAngle.y;
				y = initialAngle.x;
				distance = initialPosition.y;
			}
		}
	}
	
		// Note Input.touchCount with Touch[] to detect movement/zoom 
	public void LateUpdate () {

		if (!GUISettingss.camLocked && !blockInputs && !ChainControl.isToMove && !GUINavegation.quitting){
			
			// A distance of zero marks the start of a new pinch, so the first two-finger frame
			// only records the spread and does not zoom.
			if (Input.touchCount == 0) prevdistance = 0;
			
			if (Input.touchCount == 1)
				if (Input.GetTouch(0).phase == TouchPhase.Moved) {
				
					Vector2 deltaPos = Input.GetTouch (0).deltaPosition;
					x += deltaPos.x * 0.2f;
					y -= deltaPos.y * 0.2f;
				
					// The tilt stays between 45° and 90° from horizontal.
					y = ClampAngle (y, 45, 90);
				}
		
			if (Input.touchCount == 2)
				if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved) {
			
					Vector2 firstS =  Input.GetTouch (0).position;
					Vector2 secondS = Input.GetTouch (1).position;
			
					float fDist = (firstS - secondS).magnitude;
					float final = 0;
			
					if (prevdistance == 0) 
						final = 0; 
					else {
						final = fDist - prevdistance;
						// A spreading pinch shrinks the distance, so the camera zooms in; fingers
						// moving from 200 to 220 pixels apart reduce the distance by 2.
						distance -= final * 0.1f;
					}
				
					prevdistance = fDist;
				}
		
			//  Checks differences in values and just moves if there was a change
			if (prevDist != distance || prevx != x || prevy != y) {
			
				// The distance is clamped here, and only on frames where something changed, before
				// the orbit position is rebuilt at that distance behind the target along the
				// rotation.
				if (distance > maxDist) distance = maxDist;
				if (distance < minDist) distance = minDist;
			
				Quaternion rotation = Quaternion.Euler(y, x, 0);
				Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
			
				transform.rotation = rotation;
				transform.position = position;
			}
	
			prevx = x;
			prevy = y;
			prevDist = distance;
		}
	}
	
	public static float ClampAngle(float angle, float min, float max) {
	
		// The angle is wrapped by at most one turn and then clamped; for example, 400 becomes 40,
		// which the 45–90 range raises to 45.
		if (angle < -360) angle += 360;
		if (angle > 360) angle -= 360;
	
		return Mathf.Clamp (angle, min, max);
	}

	private bool CheckEndTransition(){
		return (Mathf.Abs(distance - initialPosition.y) <= Helpers.Utilities.Epsilon) &&
				(Mathf.Abs(x - initialAngle.y) <= Helpers.Utilities.Epsilon) &&
				(Mathf.Abs(y - initialAngle.x) <= Helpers.Utilities.Epsilon);
	}
}
