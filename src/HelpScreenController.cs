using UnityEngine;

public class HelpScreenController : MonoBehaviour
{
	public AudioClip m_buttonAudioClip;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update ()
	{
	// If the user presses the escape key while the help screen is active, resume the game
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			GameObject controller = GameObject.FindGameObjectWithTag("GameController");

			// Either controller may be absent depending on whether the overlay opened from the
			// game or a menu; both are resumed if both exist.
			if (controller)
			{
				controller.GetComponent<GameController>().ContinueFromPausedState();
			}

			GameObject menuController = GameObject.FindGameObjectWithTag("MenuController");

			if(menuController)
			{
				menuController.GetComponent<MenuController>().ContinueFromPausedState();
			}

			// Destroyed at once, unlike the close-button path; the return skips touch handling
			// this frame so no button reacts to a component being torn down.
			Object.DestroyObject(gameObject);
			return;
		}
		HandleTouchActions();	
	}

	void HandleTouchActions()
	{
		if(Application.platform == RuntimePlatform.Android ||
		   Application.platform == RuntimePlatform.IPhonePlayer ||
		   Application.platform == RuntimePlatform.WP8Player)
		   {
				if(Input.touchCount > 0)
				{
					if(Input.GetTouch(0).phase == TouchPhase.Began)
					{
						TouchDownAt(Input.GetTouch(0).position);
					}
				}

				// touchCount is checked again before each GetTouch(0), since GetTouch fails when
				// no touch exists.
				if(Input.touchCount > 0)
				{
					if(Input.GetTouch(0).phase == TouchPhase.Ended)
					{
						TouchUpAt(Input.GetTouch(0).position);
					}
				}

				if(Input.touchCount > 0)
				{
					if(Input.GetTouch(0).phase == TouchPhase.Canceled)
					{
						TouchCanceled(Input.GetTouch(0).position);
					}
				}
				
		   }
		   else {
			// Add support for mouse
				if(Input.GetMouseButtonDown(0))
				{
					TouchDownAt(Input.mousePosition);
				}

				if(Input.GetMouseButtonUp(0))
				{
					TouchUpAt(Input.mousePosition);
				}
		   }
	}

	// Called when a touch or mouse button event begins
	void TouchDownAt(Vector3 position)
	{
	// Create a Ray from the touch / cursor
	Ray r = Camera.main.ScreenPointToRay(position);
	RaycastHit hit;

    // Fire a ray to check for objects it intersects
	    if ( Physics.Raycast(r, out hit, 1000)) {
			// Assumes every object tagged Button carries a ButtonState; this path does no null
			// check.
			if(hit.transform.tag == "Button")
			{
				ButtonState buttonState = hit.transform.GetComponent<ButtonState>(); 
				buttonState.TouchDown();

				// Play a sound to notify the player the inpit has been recognised
				if(SoundManager.IsSoundEnabled())
				{
					// Played at the origin at the camera's depth so the clip is heard at a
					// constant volume.
					AudioSource.PlayClipAtPoint(m_buttonAudioClip, new Vector3(0, 0, Camera.main.transform.position.z));	
				}
			}
        }
	}

	// Called when a touch or mouse button event ends
	void TouchUpAt(Vector3 position)
	{
	    Ray r = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;

	    if ( Physics.Raycast(r, out hit, 1000)) {
			if(hit.transform.tag == "Button")
			{
				ButtonState buttonState = hit.transform.GetComponent<ButtonState>(); 
				// Only register a button touch up event when the button has already been pressed, if it hasn't - leave
				// the button intact.
				if(buttonState.m_bPressed && hit.transform.name == "CloseButton")
				{

					GameObject controller = GameObject.FindGameObjectWithTag("GameController");

					if (controller)
					{
						controller.GetComponent<GameController>().ContinueFromPausedState();
					}
		
					GameObject menuController = GameObject.FindGameObjectWithTag("MenuController");
		
					if(menuController)
					{
						menuController.GetComponent<MenuController>().ContinueFromPausedState();
					}

					// Destroy the help screen, it is no longer needed
					
					Object.DestroyObject(gameObject, 0.1f);
					// Returning here skips the reset loop below, so the close button stays in its
					// pressed state during the 0.1 second before the overlay is destroyed.
					return;
				}
			}
        }

		// Iterate through all buttons and set back to default non pressed state
		GameObject[] buttonObjs = GameObject.FindGameObjectsWithTag("Button");
		
		for(int i =0; i < buttonObjs.Length; i++) 
		{
		ButtonState buttonState = buttonObjs[i].GetComponent<ButtonState>(); 
		
			if(buttonState != null)
			{
				buttonState.TouchUp();
			}
		}	
	}

	// Called when a touch event is cancelled
	void TouchCanceled(Vector3 position)
	{
		// Iterate through all buttons and set back to default non pressed state
		GameObject[] buttonObjs = GameObject.FindGameObjectsWithTag("Button");
		
		for(int i =0; i < buttonObjs.Length; i++) 
		{
		ButtonState buttonState = buttonObjs[i].GetComponent<ButtonState>(); 
		
			if(buttonState != null)
			{
				buttonState.TouchUp();
			}
		}	
	}
}
