/*
 * Eases a stack object toward a target set by MoveTileTo, turns a touch that begins on the object
 * and later ends into a one-second selection flag, and shows a child indicator while the board
 * reports its initial or end indicator showing. Start finds the board and creates the indicator
 * after half a second. Update then moves the object, reads input and syncs the indicator, in that
 * order.
 */
using UnityEngine;
using System.Collections;
 
public class StackControl : MonoBehaviour
{	
	/// <summary>
	/// Static, so one selection blocks new touches on every stack for the second SelectStack holds
	/// it.
	/// </summary>
	public static bool stackHit = false;
	private Transform myTransform;
	private Renderer indicatorRenderer;
	private CBoard board;
	
	private Vector3 targetPos = Vector3.zero;	
	private bool animatePos = false;
	private bool hasDisplayed = false;
	private RaycastHit hit;
	/// <summary>
	/// False from a touch beginning on this object until that touch ends; the ending touch need not
	/// be over the object.
	/// </summary>
	private bool clicked = true;
	
	public IEnumerator Start()
	{
		myTransform = transform;
		board = GameObject.Find("Board").GetComponent(typeof(CBoard)) as CBoard;

		yield return new WaitForSeconds(0.5f);
		Transform trs = (Instantiate(board.indicators.InitialChain) as GameObject).transform;
		trs.parent = transform;
		trs.localScale = new Vector3(1.3f, 1f, 1.15f);
		trs.localPosition = new Vector3(0, -0.05f, 0);
		trs.localRotation = Quaternion.Euler(new Vector3(180, 0, 0));
		indicatorRenderer = trs.renderer;
		indicatorRenderer.enabled = false;
	}
	
	public void Update()
	{
		if (animatePos)
		{
			// Each frame covers deltaTime×10 of the remaining gap, about a sixth at 60 fps, then
			// snaps once within Epsilon.
			myTransform.position = Vector3.Lerp(myTransform.position, targetPos, Time.deltaTime * 10);
			if (Vector3.Magnitude(myTransform.position - targetPos) <= Helpers.Utilities.Epsilon)
			{
				myTransform.position = targetPos;
				animatePos = false;
			}
		}
		
		// Position easing above still runs with an empty stack; only input and indicator handling
		// stop.
		if (board.IsStackEmpty())
			return;
		
		if (!GUINavegation.quitting)
		{
			// Normalize mouse input to the mobile platform (assume there's one input).
			if (!stackHit && Input.touchCount > 0)
				if (Input.GetTouch(0).phase == TouchPhase.Began && clicked)
					if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.GetTouch(0).position), out hit, 500))
						if (hit.transform == myTransform)
						{
							clicked = false;
							return;
						}
			
			// prevent fast clicking inputs
		    if (!clicked && Input.touchCount > 0)
				if (Input.GetTouch(0).phase == TouchPhase.Ended)
				{
					clicked = true;
					if (!stackHit)
						StartCoroutine(SelectStack());
				}
		}
			
		
        // hasDisplayed makes the renderer switch only when the board indicators change, not every
        // frame. Nothing is shown before Start has made the indicator.
        if (!hasDisplayed && indicatorRenderer != null)
            if (board.indicators.IsInitialShowing() || board.indicators.IsEndShowing())
            {
                hasDisplayed = true;
                indicatorRenderer.enabled = true;
            }
		
        if (hasDisplayed && (!board.indicators.IsInitialShowing() && !board.indicators.IsEndShowing()))
        {
            hasDisplayed = false;
            indicatorRenderer.enabled = false;
        }
    }
	
	
	public IEnumerator SelectStack()
	{
		stackHit = true;
        yield return new WaitForSeconds(1f);
        stackHit = false;
	}

	public void MoveTileTo(Vector3 position)
	{
		animatePos = true;
		this.targetPos = position;
	}
}
