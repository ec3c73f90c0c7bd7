/*
 * Runs the level-select screen. At start it lays out a row of pages, each holding ten level
 * buttons, and centres a page chosen from the saved completed-level count. It also textures every
 * button and its three stars from saved progress. Each frame, the first touch or the left mouse
 * button goes to press, drag, release and cancel handlers: dragging shifts all pages together, and
 * releasing either opens the pressed level, shows a locked notice or snaps a page to the centre.
 * previousX holding -100 marks "no drag", and both the release handler and the snap coroutine read
 * it.
 */
using UnityEngine;
using System.Collections;
using PlayerPrefs = PreviewLabs.PlayerPrefs;


public class LevelsController : MonoBehaviour {
	
	public AudioClip 		m_buttonAudioClip;
	
	/// <summary>
	/// Pages in left-to-right order; page i holds children Button1 to Button10 for levels i*10+1 to
	/// i*10+10.
	/// </summary>
	public GameObject[] 	m_levelImages;
	
	public GameObject		m_loadingScreenPrefab;
	
	public Texture2D 		m_completedImage;

	public Texture2D 		m_incompleteImage;
	
	public Texture2D 		m_lockedImage;
	
	public GameObject		m_lockedScreenPrefab;
	
	public Texture2D		m_emptyStar;
	public Texture2D		m_fullStar;
	
	/// <summary>
	/// World-space gap between neighbouring pages, used both for the start layout and for snap
	/// targets.
	/// </summary>
	public float 			m_distanceBetweenLevelScreens = 1f;
	
	private bool			m_bTrackMouse = false;
	
	/// <summary>
	/// Shift applied to the whole row in Start; with spacing 1 it ends up 0, -1, -2 or -3.
	/// </summary>
	private float			m_startX = 0f;
	
	/// <summary>
	/// Converts a screen-pixel drag into world units: a 50-pixel drag moves every page by 1 unit,
	/// one page at the default spacing.
	/// </summary>
	private float 			m_movingSpeed = 0.02f;
	/// <summary>
	/// Last pointer x in pixels during a drag. TouchMovedAt ignores moves while it holds -100, and
	/// SmoothMoveEnds keeps running only while it holds -100.
	/// </summary>
	private float			previousX = -100f;
	/// <summary>
	/// Pointer x in pixels at press time, compared with the release x to tell a tap from a drag.
	/// </summary>
	private float			m_touchStartX = -100f;
	
	/// <summary>
	/// Button hit at press time; TouchUpAt acts on this one, provided the release ray also hits
	/// some Button-tagged object.
	/// </summary>
	private GameObject		m_button = null;
	
	public GameObject		m_ratingScreenPrefab;
	
	/// <summary>
	/// Set when the locked notice is shown; while true, Update ignores all input, Escape included.
	/// </summary>
	private bool			m_bPause = false;
	
	//**********************************************
	// MonoBehaviour interface
	//**********************************************
	private void Start () 
	{
		int 	nCompletedLevels = 0;
		// A completed count is read only for pack 1, so for any other pack level 1 shows as
		// incomplete and every later level as locked.
		int 	nCurrentPackage = PlayerPrefs.GetInt( "LevelsPack", 1 );
		
		// Get completed levels in Pack1
		if( nCurrentPackage == 1 )
			nCompletedLevels = PlayerPrefs.GetInt( "LevelsCompletedInPack1", 0 );
		
		// Adjust start position
		if( nCompletedLevels > 30 )
		{
			m_startX = m_startX - m_distanceBetweenLevelScreens * 3;
		}
		else if( nCompletedLevels > 20 )
		{
			m_startX = m_startX - m_distanceBetweenLevelScreens * 2;
		}
		else if( nCompletedLevels >= 10 )
		{
			m_startX = m_startX - m_distanceBetweenLevelScreens;
		}
		
		
		// Page i sits at m_startX + i * m_distanceBetweenLevelScreens. With a spacing of 1 and an
		// offset of -2, page 2 lands at x = 0, the position TouchUpAt treats as centred.
		for( int i = 0; i < m_levelImages.Length; i++ )
		{
			m_levelImages[i].transform.position = new Vector3( m_startX + m_distanceBetweenLevelScreens * i, m_levelImages[i].transform.position.y, m_levelImages[i].transform.position.z );
		
			// Apply appropriate textures
			for( int j = 1; j <= 10; j++ )
			{
				// Transform.Find returns null for a missing child, so each page must have children
				// named exactly Button1 to Button10 or .gameObject throws.
				GameObject button = m_levelImages[i].transform.Find( "Button" + j ).gameObject;
				// Each button and star gets its own material copy, so later texture changes stay
				// on that object.
				button.renderer.material = new Material( button.renderer.material );
				button.GetComponent<LevelButton>().SetText( "" + ( i * 10 + j ) );
				// The rename makes button names unique across pages, which TouchDownAt relies on
				// when it matches the hit object by name.
				button.name = "Button" + i + "_" + j;
				
				SetImageForLevelButton( button, i * 10 + j, nCompletedLevels ); 
				
				// Handle stars
				GameObject star1 = button.transform.Find( "Star1" ).gameObject;	
				GameObject star2 = button.transform.Find( "Star2" ).gameObject;					
				GameObject star3 = button.transform.Find( "Star3" ).gameObject;
				star1.renderer.material = new Material( star1.renderer.material );
				star2.renderer.material = new Material( star2.renderer.material );
				star3.renderer.material = new Material( star3.renderer.material );
				// Star counts are read from Pack1 keys whatever LevelsPack holds; a value outside
				// 0 to 3 leaves all three stars unchanged.
				int nStars = PlayerPrefs.GetInt( "LevelsCompletedInPack1_" + ( i * 10 + j ) + "_Stars", 0 );
				switch( nStars )
				{
					case 0:
						break;
					case 1:
						star1.renderer.material.mainTexture = m_fullStar;
						break;
					case 2:
						star1.renderer.material.mainTexture = m_fullStar;
						star2.renderer.material.mainTexture = m_fullStar;
						break;
					case 3:
						star1.renderer.material.mainTexture = m_fullStar;
						star2.renderer.material.mainTexture = m_fullStar;
						star3.renderer.material.mainTexture = m_fullStar;			
						break;				
				}
			}
		}
	}


	/// <summary>
	/// With 12 completed, levels 1-12 get the completed image, 13 the incomplete one and 14 onward
	/// the locked one. Both texture slots get the same image before the button is set static.
	/// </summary>
	private void SetImageForLevelButton( GameObject levelButton, int levelNumber, int completedLevelNumber )
	{
		if( levelNumber <= completedLevelNumber ) {
			levelButton.GetComponent<ButtonState>().m_texture1 = m_completedImage;
			levelButton.GetComponent<ButtonState>().m_texture2 = m_completedImage;
		}
		else if( levelNumber == completedLevelNumber + 1 ) {
			levelButton.GetComponent<ButtonState>().m_texture1 = m_incompleteImage;
			levelButton.GetComponent<ButtonState>().m_texture2 = m_incompleteImage;
		}
		else {
			levelButton.GetComponent<ButtonState>().m_texture1 = m_lockedImage;
			levelButton.GetComponent<ButtonState>().m_texture2 = m_lockedImage;
		}
		
		levelButton.GetComponent<ButtonState>().SetState( ButtonState.STATE.STATIC );
	}
	
	
	
	
	private void Update()
	{
		// Returning before the Escape check leaves Escape to the locked notice while it is open.
		if( m_bPause )
			return;
		
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{	
			Application.LoadLevel( "Menu" );
			return;
		}
		
		HandleTouchActions();
	}
	
	
	
	
	private void HandleTouchActions()
	{
		// Mobile platforms read only the first touch; every other platform uses the left mouse
		// button.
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
	                if( Input.GetTouch( 0 ).phase == TouchPhase.Moved) {
                        TouchMovedAt( Input.GetTouch( 0 ).position );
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
            if( Input.GetMouseButtonDown(0) )
			{ 
                TouchDownAt( Input.mousePosition );
				// While the button is held, TouchMovedAt runs every frame; on the press frame the
				// delta is zero.
				m_bTrackMouse = true;
            }
            if( Input.GetMouseButtonUp(0) )
			{ 
                TouchUpAt( Input.mousePosition );
				// Cleared before the move check below, so no move is applied on the release frame.
				m_bTrackMouse = false;
            }
			if( m_bTrackMouse )
			{ 
                TouchMovedAt( Input.mousePosition );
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
        // A press whose ray hits no collider records no start x, so the drag and the snap on
        // release are skipped.
        if( Physics.Raycast( ray, out hit, 1000 ) ) 
		{
			if( hit.transform.tag == "Button" )
			{
				if( SoundManager.IsSoundEnabled() ) {
					AudioSource.PlayClipAtPoint( m_buttonAudioClip, new Vector3( 0.0f, 0.0f, Camera.main.transform.position.z ) );
				}	
				
				// The first tagged object whose name equals the hit name is treated as pressed.
				GameObject[] buttonObjects = GameObject.FindGameObjectsWithTag( "Button" );
				for( int i = 0; i < buttonObjects.Length; i++ )
				{
					if( hit.transform.name == buttonObjects[i].name )
					{
						buttonObjects[i].GetComponent<ButtonState>().TouchDown();
						m_button = buttonObjects[i];
						break;
					}
				}
				
			}
			
			m_touchStartX = position.x;
			previousX = position.x;
		}
	}
	
	
	private void TouchMovedAt( Vector3 position )
	{
		Ray ray = Camera.main.ScreenPointToRay( position );
	    RaycastHit hit;
        if( Physics.Raycast( ray, out hit, 1000 ) && previousX != -100f ) 
		{
			// Every page moves by the same amount, so their spacing is kept.
			float xDistance = position.x - previousX;
			for( int i = 0; i < m_levelImages.Length; i++ )
			{
				m_levelImages[i].transform.Translate( new Vector3( xDistance * m_movingSpeed, 0.0f, 0.0f ) );
			}
			previousX = position.x;
		}
	}
	
	
	private void TouchUpAt( Vector3 position )
	{
		Ray ray = Camera.main.ScreenPointToRay( position );
	    RaycastHit hit;
        if( Physics.Raycast( ray, out hit, 1000 ) ) 
		{
			// Check menu button press
			if( hit.transform.tag == "Button" )
			{
				Debug.Log( hit.transform.name );
				// The back button opens the menu only if its ButtonState reports it pressed.
				if( hit.transform.name == "BackButton" )
				{
					if( hit.transform.GetComponent<ButtonState>().m_bPressed )
					{
						Application.LoadLevel( "Menu" );
					}
				}
				else if( m_button )
				{
					Debug.Log( "Inside 2" );
					if( m_button.transform.name == "CreateButton" )
					{
						PlayerPrefs.SetInt( "CurrentLevel", 0 );
						PlayerPrefs.Flush();
						
						// StartGamePlay loads the scene 0.2 seconds later, after the loading
						// screen below has been created.
						Invoke( "StartGamePlay", 0.2f );
						Instantiate( m_loadingScreenPrefab, m_loadingScreenPrefab.transform.position, m_loadingScreenPrefab.transform.rotation );
						
						m_button.GetComponent<ButtonState>().TouchUp();	
					}
					else
					{
						Debug.Log( "Inside 3" );
						int		nCompletedLevels = 0;
						int 	nPackageToPlay = PlayerPrefs.GetInt( "LevelsPack", 1 );
						
						// Get completed levels in Pack1
						if( nPackageToPlay == 1 )
							nCompletedLevels = PlayerPrefs.GetInt( "LevelsCompletedInPack1", 0 );
						
						// The level number is parsed from the label set in Start, such as "13".
						int nSelectedLevel = System.Convert.ToInt32( m_button.GetComponent<LevelButton>().GetText() );
						// With 12 completed, level 13 is playable, while 14 or above pauses this
						// screen and opens the locked notice.
						if( nSelectedLevel > nCompletedLevels + 1 )
						{
							m_bPause = true;
							Instantiate( m_lockedScreenPrefab, m_lockedScreenPrefab.transform.position, m_lockedScreenPrefab.transform.rotation );
						}
						else
						{
							PlayerPrefs.SetInt( "ShowHelp", 1 );
							PlayerPrefs.SetInt( "CurrentLevel", nSelectedLevel );
							PlayerPrefs.Flush();
							
							Invoke( "StartGamePlay", 0.2f );
							Instantiate( m_loadingScreenPrefab, m_loadingScreenPrefab.transform.position, m_loadingScreenPrefab.transform.rotation );
						}
						
						m_button.GetComponent<ButtonState>().TouchUp();					
					}
				} 
			} 
			
			
			
			
			m_button = null;
			
			if( previousX != -100f )
			{
				// Pages farther than 100 units from x = 0 never count as nearest; if none is
				// closer, page 0 is used.
				float minDistance = 100f;
				int minIndex = 0;
				for( int i = 0; i < m_levelImages.Length; i++ )
				{
					GameObject levelImage = m_levelImages[i];
					float distance = Mathf.Abs( levelImage.transform.position.x );
					if( distance < minDistance )
					{
						minDistance = distance;
						minIndex = i;
					}
				}
				
				// This reset must come before SmoothMoveEnds starts, because its loop runs only
				// while previousX is -100.
				previousX = -100f;
				// A release within 0.1 pixels of the press counts as a tap and goes to CheckClick;
				// any larger move snaps to the nearest page.
				if( Mathf.Abs( m_touchStartX - position.x ) < 0.1f )
				{
					CheckClick( minIndex, hit.point );
				}
				else
				{
					StartCoroutine( SmoothMoveEnds( minIndex ) );
				}
				
				m_touchStartX = -100f;
			}
        }
		
		// Fail safe method for releasing buttons
		GameObject[] buttonObjects = GameObject.FindGameObjectsWithTag( "Button" );
		for( int i = 0; i < buttonObjects.Length; i++ )
		{
			buttonObjects[i].GetComponent<ButtonState>().TouchUp();
		}
	}
	
	/// <summary>
	/// Tapping the centred page only logs; tapping a visible neighbour scrolls it to the centre.
	/// Copying the page's z makes the bounds test turn on x and y.
	/// </summary>
	private void CheckClick( int nearestIndex, Vector3 clickPosition )
	{
		Debug.Log( "index selected = " + nearestIndex );
		GameObject nearestImage = m_levelImages[nearestIndex];
		clickPosition.z = nearestImage.transform.position.z;
		if( nearestImage.transform.renderer.bounds.Contains( clickPosition ) )
		{
			Debug.Log( "Clicked on index: " + nearestIndex );
		}
		else
		{
			// Check manually which image did the user touch
			for( int i = 0; i < m_levelImages.Length; i++ )
			{
				GameObject levelImage = m_levelImages[i];
				if( levelImage.transform.renderer.bounds.Contains( clickPosition ) )
				{
					StartCoroutine( SmoothMoveEnds( i ) );
					break;
				}
			}
		}
	}
	

	/// <summary>
	/// Releases every button without opening a level and clears the drag markers, so no snap or tap
	/// follows.
	/// </summary>
	private void TouchCanceled( Vector3 position )
	{
		GameObject[] buttonObjects = GameObject.FindGameObjectsWithTag( "Button" );
		for( int i = 0; i < buttonObjects.Length; i++ )
		{
			buttonObjects[i].GetComponent<ButtonState>().TouchUp();
		}
		
		if( m_button )
		{
			m_button.GetComponent<ButtonState>().TouchUp();	
		}
		
		m_button = null;
		m_touchStartX = -100f;
		previousX = -100f;
	}
	
	
	/// <summary>
	/// Each step moves every page 20% of the way toward (i - imageIndex) * spacing, which puts the
	/// chosen page at x = 0. A page 1 unit out goes 0.8, 0.64 and so on, needing 11 steps to get
	/// within 0.1. A new press sets previousX and ends the loop.
	/// </summary>
	private IEnumerator SmoothMoveEnds( int imageIndex )
	{
		while( Mathf.Abs( m_levelImages[imageIndex].transform.position.x ) > 0.1f && previousX == -100f )
		{
			for( int i = 0; i < m_levelImages.Length; i++ )
			{
				GameObject levelImage = m_levelImages[i];
				levelImage.transform.position = Vector3.Lerp( levelImage.transform.position, new Vector3( ( i - imageIndex ) * m_distanceBetweenLevelScreens, levelImage.transform.position.y, levelImage.transform.position.z ), 0.2f );
			}
	        yield return new WaitForSeconds( 0.02f );
		}
	}
	
	
	/// <summary>
	/// Called by name through Invoke in TouchUpAt, so renaming it breaks those calls.
	/// </summary>
	private void StartGamePlay()
	{
		Application.LoadLevel( "GamePlay" );
	}
	
	
	/// <summary>
	/// Called by the locked notice so Update handles input again.
	/// </summary>
	public void ContinueFromPausedState()
	{
		m_bPause = false;
	}
	//**********************************************
}
