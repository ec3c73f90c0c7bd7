/*
 * Closes the locked-level notice that the level screen creates when a locked level is picked.
 * Escape, or any touch-begin or mouse-down whose ray hits a collider, makes LevelsController
 * resume input and destroys the notice. Release and cancel are routed to handlers that do nothing.
 */
using UnityEngine;


public class LockedInfoScreenController : MonoBehaviour {
	
	//**********************************************
	// MonoBehaviour interface
	//**********************************************
	private void Start () 
	{
	}
	
	private void Update()
	{
		// Check back button
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{	
			// Escape closes the notice and lets the level screen take input again.
			GameObject.FindGameObjectWithTag( "LevelsController" ).GetComponent<LevelsController>().ContinueFromPausedState();
			DestroyObject( gameObject );
		}	
		
		// Destroy takes effect at the end of the frame, so input is still read once after Escape;
		// a resume can then be requested twice, which only clears the same flag.
		HandleTouchActions();
	}
	
	
	
	private void HandleTouchActions()
	{
		if( Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.WP8Player ) 
		{
				// Handle touch
				if( Input.touchCount > 0 ) 
				{
					if( Input.GetTouch( 0 ).phase == TouchPhase.Began) {
                        TouchDownAt( Input.GetTouch( 0 ).position );
					}	
				}
				// Each phase check re-tests touchCount before reading the first touch.
				if( Input.touchCount > 0 ) {
	                if( Input.GetTouch( 0 ).phase == TouchPhase.Ended) {
                        TouchUpAt( Input.GetTouch( 0 ).position );
					}
				}
				if( Input.touchCount > 0 ) {
	                if ( Input.GetTouch(0).phase == TouchPhase.Canceled ) {
						TouchCanceled( Input.GetTouch( 0 ).position);
	                }
				}
		}
		else
		{
			// Handle mouse
            if( Input.GetMouseButtonDown(0) ) { 
                TouchDownAt( Input.mousePosition );
            }
            if( Input.GetMouseButtonUp(0) ) { 
                TouchUpAt( Input.mousePosition );
            }
		}
	}
	//**********************************************

	
	//**********************************************
	// Events
	//**********************************************
	private void TouchDownAt( Vector3 position )
	{
		Ray ray = Camera.main.ScreenPointToRay( position );
	    RaycastHit hit;
        if( Physics.Raycast( ray, out hit, 1000 ) ) 
		{
			// The controller is found by tag, so the level screen object must carry the
			// "LevelsController" tag.
			LevelsController levelsController = GameObject.FindGameObjectWithTag( "LevelsController" ).GetComponent<LevelsController>();
			levelsController.ContinueFromPausedState();
			DestroyObject( gameObject );
			return;
		}
	}
	
	
	private void TouchUpAt( Vector3 position )
	{
	}
	

	private void TouchCanceled( Vector3 position )
	{
	}
	//**********************************************
}
