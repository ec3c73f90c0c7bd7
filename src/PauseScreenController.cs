/*
 * Runs the pause overlay shown during gameplay. Start sets the sound button to pressed when sound
 * is on. A press highlights the hit button and plays a click. A release acts only when that button
 * reports pressed: Continue or Escape resumes GameController and removes the overlay, Menu loads
 * the menu scene, and Sound toggles SoundManager and has GameController update background sounds.
 * After handling a release or cancel, every tagged button is released.
 */
using UnityEngine;


public class PauseScreenController : MonoBehaviour {

	public AudioClip m_buttonAudioClip;
	
	/// <summary>
	/// Kept separate from the hit button so its state can be set from SoundManager in Start and
	/// after each toggle.
	/// </summary>
	public GameObject m_soundButton;
	
	//**********************************************
	// MonoBehaviour interface
	//**********************************************
	void Start () 
	{
		if( SoundManager.IsSoundEnabled() ) {
			m_soundButton.GetComponent<ButtonState>().SetState( ButtonState.STATE.PRESSED );
		}
		else {
			m_soundButton.GetComponent<ButtonState>().SetState( ButtonState.STATE.STATIC );
		}
	}
	
	void Update()
	{	
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{	
			GameObject gameController = GameObject.FindGameObjectWithTag( "GameController" );
			// The null check lets Escape close the overlay even when no GameController is tagged.
			if( gameController )
			{
				gameController.GetComponent<GameController>().ContinueFromPausedState();
			}
			DestroyObject( gameObject );
			// Returning skips touch handling for the frame in which the overlay is closed.
			return;
		}
		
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
			if( hit.transform.tag == "Button" )
			{
				ButtonState buttonState = hit.transform.GetComponent<ButtonState>();
				buttonState.TouchDown();
				
				if( SoundManager.IsSoundEnabled() ) {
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
			if( hit.transform.tag == "Button" )
			{
				ButtonState buttonState = hit.transform.GetComponent<ButtonState>();
				// Only a button whose ButtonState reports pressed acts on release.
				if( buttonState.m_bPressed == true )
				{
					// Continue playing game
					if( hit.transform.name == "ContinueButton" )
					{
						GameObject gameController = GameObject.FindGameObjectWithTag( "GameController" );
						if( gameController )
						{
							gameController.GetComponent<GameController>().ContinueFromPausedState();
						}
						// Removal is delayed by 0.1 seconds; the return skips the release loop
						// below.
						DestroyObject( gameObject, 0.1f );
						return;
					}
					else if( hit.transform.name == "MenuButton" )
					{
						Application.LoadLevel( "Menu" );
					}
					else if( hit.transform.name == "SoundButton" )
					{
						// Flips the stored setting, then re-reads it so the button shows the value
						// SoundManager now reports.
						SoundManager.SetSoundEnabled( SoundManager.IsSoundEnabled() ? false : true );
						if( SoundManager.IsSoundEnabled() ) {
							m_soundButton.GetComponent<ButtonState>().SetState( ButtonState.STATE.PRESSED );
						}
						else {
							m_soundButton.GetComponent<ButtonState>().SetState( ButtonState.STATE.STATIC );
						}
						
						GameObject gameController = GameObject.FindGameObjectWithTag( "GameController" );
						if( gameController )
						{
							gameController.GetComponent<GameController>().WorkOnBackgroundSounds();
						}
					}
				}
			}
        }
		
		GameObject[] buttonObjects = GameObject.FindGameObjectsWithTag( "Button" );
		for( int i = 0; i < buttonObjects.Length; i++ )
		{
			ButtonState buttonState = buttonObjects[i].GetComponent<ButtonState>();
			// Tagged objects without a ButtonState are skipped.
			if( buttonState != null )
			{
				buttonState.TouchUp();
			}
		}
	}
	

	/// <summary>
	/// Releases every button without acting on any of them.
	/// </summary>
	private void TouchCanceled( Vector3 position )
	{
		GameObject[] buttonObjects = GameObject.FindGameObjectsWithTag( "Button" );
		for( int i = 0; i < buttonObjects.Length; i++ )
		{
			ButtonState buttonState = buttonObjects[i].GetComponent<ButtonState>();
			if( buttonState != null )
			{
				buttonState.TouchUp();
			}
		}
	}
	//**********************************************
}
