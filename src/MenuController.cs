/*
 * Each frame, unless the help overlay is open, reads one pointer from touch on phone platforms or
 * from the mouse elsewhere, casts a ray from the main camera and drives the ButtonState of
 * whatever object tagged "Button" it hits. A press marks the button and plays the click sound when
 * sound is enabled; a release over a button that is still pressed acts by the button's name, and
 * then every button is released whether anything was hit or not.
 */
using UnityEngine;


/// <summary>
/// The start screen. PlayButton opens the level screen; HelpButton shows the help overlay, and
/// the screen takes no input until HelpScreenController calls ContinueFromPausedState.
/// </summary>
public class MenuController : MonoBehaviour {
	
	public AudioClip 		m_buttonAudioClip;
	
	public GameObject		m_helpScreenPrefab;
	
	/// <summary>
	/// True from opening the help overlay until ContinueFromPausedState; while set, Update reads no
	/// input.
	/// </summary>
	private bool			m_bPause = false;
	
	//**********************************************
	// MonoBehaviour interface
	//**********************************************
	private void Update()
	{
		if( m_bPause )
			return;
		
		HandleTouchActions();
	}
	
	
	private void HandleTouchActions()
	{
		// Commands.Start sets the platform, so Android selects touch and the Linux player selects
		// the mouse. Only the first touch is read.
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
	                if( Input.GetTouch( 0 ).phase == TouchPhase.Ended) {
                        TouchUpAt( Input.GetTouch( 0 ).position );
					}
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
			if( hit.transform.tag == "Button" )
			{
				hit.transform.GetComponent<ButtonState>().TouchDown();
				
				if( SoundManager.IsSoundEnabled() ) {
					// Played at the camera's depth so the sound is heard at full volume.
					AudioSource.PlayClipAtPoint( m_buttonAudioClip, new Vector3( 0.0f, 0.0f, Camera.main.transform.position.z ) );
				}	
			}
		}
	}
	
	
	private void TouchUpAt( Vector3 position )
	{
		Ray ray = Camera.main.ScreenPointToRay( position );
	    RaycastHit hit;
        if( Physics.Raycast( ray, out hit, 1000 ) ) 
		{
			// Acts only on a button that TouchDown marked pressed, so a press that started
			// elsewhere and ends here does nothing.
			if( hit.transform.tag == "Button" && hit.transform.GetComponent<ButtonState>().m_bPressed )
			{
				if( hit.transform.name == "PlayButton" )
				{
					// Only requests the load; the scene changes at the end of the current frame.
					Application.LoadLevel( "Levels" );
				}
				else if( hit.transform.name == "HelpButton" )
				{
					// Set before the overlay appears, so this screen ignores input until the
					// overlay calls ContinueFromPausedState.
					m_bPause = true;
					Instantiate( m_helpScreenPrefab, m_helpScreenPrefab.transform.position, m_helpScreenPrefab.transform.rotation );
				}
			}
		}
		
		// Runs after every release, hit or miss, so no button stays drawn as pressed.
		TouchCanceled( position );
	}
	

	private void TouchCanceled( Vector3 position )
	{
		GameObject[] buttonObjects = GameObject.FindGameObjectsWithTag( "Button" );
		for( int i = 0; i < buttonObjects.Length; i++ )
		{
			buttonObjects[i].GetComponent<ButtonState>().TouchUp();
		}
	}
	
	
	/// <summary>
	/// Called by the help overlay when it closes.
	/// </summary>
	public void ContinueFromPausedState()
	{
		m_bPause = false;
	}
	//**********************************************
}
