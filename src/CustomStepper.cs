/*
 * A horizontally paged list of steps that moves one page at a time. Move sets a target position
 * and direction and enables the component; Update then slides toward that target, changes
 * currentPosition once per move, reports the new index to the dispatcher's onStartDrag method by
 * SendMessage, and disables itself on arrival. While it runs, every step is disabled, and they are
 * enabled again when it stops. Steps are either found among the children at Start or, when
 * isDynamic, built from stepPrefab by SetSteps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CustomStepper : MonoBehaviour
{
    public GameObject arrowLeft = null;
    public GameObject arrowRight = null;
    public GameObject dispatcher;
    public Vector3 target = Vector3.zero;	
    public float speed = 3.0f;
	
	List<UIDragPanelContentsStepper> steppers = new List<UIDragPanelContentsStepper>();
	int currentPosition = 0;
	
	bool canMove = true;
	
	public string onStartDrag;
	public string onFinishDrag;
	
	bool increasePos = false;
	
	bool isPlaceSet = false;
	
	bool isMovingNow = false;

    public GameObject stepPrefab;

    public bool isDynamic = false;

    int count = 0;

    void Start()
    {
        if( !isDynamic )
        {
            UIDragPanelContentsStepper[] s = GetComponentsInChildren<UIDragPanelContentsStepper>();
            
            foreach( UIDragPanelContentsStepper step in s )
            {
                steppers.Add( step );
            }
        }

        // Reports the starting index so the receiver can sync before any move; no error is raised
        // if nothing answers.
        dispatcher.SendMessage( onStartDrag, currentPosition, SendMessageOptions.DontRequireReceiver );
    }

    public void SetSteps( string[] steps )
    {
        if( !isDynamic )
        {
            RacingLog.LogError( "Stepper must be dynamic if you want to change steps in runtime" );
            return;
        }

        // Only the count is compared, so a list of the same length with different labels is left
        // as it is.
        if( steps.Length == steppers.Count )
        {
            return;
        }

        ClearSteps();

        foreach( string str in steps )
        {
            GameObject child = NGUITools.AddChild( gameObject, stepPrefab );
            // count is never reset, so child names stay unique across repeated SetSteps calls.
            child.name = "step_" + count;

            child.GetComponentInChildren<UILabel>().text = str;

            UIDragPanelContentsStepper step = child.GetComponentInChildren<UIDragPanelContentsStepper>();
            step.SetStepper( this );
            steppers.Add( step );

            count++;
        }

        GetComponent<UIGrid>().Reposition();
    }

    void ClearSteps()
    {
        foreach( UIDragPanelContentsStepper step in steppers )
        {
            step.DestroyStep();
        }

        steppers.Clear();
    }

    void Update() 
    {      
		canMove = true;
		
		if( !isMovingNow )
		{
			// A move past either end is refused only when no move is in progress: at index 0 going
			// left, or at the last index going right, the component just disables itself and the
			// position stays put.
			if( currentPosition <= 0 && !increasePos )
			{
				canMove = false;	
			}
			else if( currentPosition >= steppers.Count - 1 && increasePos )
			{
				canMove	= false;
			}			
		}
		
		if( canMove )
		{
			isMovingNow = true;			
			// Lerp with Time.deltaTime * speed covers a fraction of the remaining gap each frame;
			// speed 3 at 0.02 s per frame moves 6% of it.
			transform.localPosition = Vector3.Lerp( transform.localPosition, target, Time.deltaTime * speed );
			if( !isPlaceSet )
			{
				// isPlaceSet limits the index change and the message to the first frame of a move.
				currentPosition = increasePos ? ++currentPosition : --currentPosition;
				dispatcher.SendMessage( onStartDrag, currentPosition, SendMessageOptions.DontRequireReceiver );
				isPlaceSet = true;
			}
			// The lerp only approaches the target, so snapping within one unit ends the move and
			// resets the flags for the next Move.
			if( ( target - transform.localPosition ).magnitude <= 1.0f )
			{
				transform.localPosition = target;
				enabled = false;			
				isPlaceSet = false;
				isMovingNow = false;
			}			
		}
		else
		{
			enabled = false;
		}

		// enabled is false after a finished or refused move, so steps get true then and false
		// while a move runs.
		foreach( UIDragPanelContentsStepper step in steppers )
			step.Enable(!enabled);
    }
    
    public static void Move( GameObject go, Vector3 targetPosition, float speed, bool increasePosition )
    {
    	CustomStepper cs = go.GetComponent< CustomStepper >();
        if ( cs == null ) {
            cs = go.AddComponent< CustomStepper >();
        }

        cs.target = targetPosition;
        cs.speed = speed;
        cs.enabled = true;
        cs.increasePos = increasePosition;
    }

	public int GetCurrentPosition()
	{
		return currentPosition;
	}

    public void SetCurrentPosition( int newPos )
    {
        // Out-of-range indices are ignored, which also covers an empty list before steppers[0] is
        // read.
        if( newPos < 0 || newPos >= steppers.Count )
        {
            return;
        }

        float step = steppers[0].step;

        currentPosition = newPos;
        // Index n sits at x = -step * n; a step of 200 and index 2 give -400.
        transform.localPosition = new Vector3( -(step * newPos), transform.localPosition.y, transform.localPosition.z );
    }

    public void SetDispatcher( GameObject newDispatcher, string startCallback, string finishCallback = null )
    {
        dispatcher = newDispatcher;
        onStartDrag = startCallback;
        onFinishDrag = finishCallback;
    }
}
