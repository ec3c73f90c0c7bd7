/*
 * Runs one level of a sling-shooting game. Start reads the chosen level number from the prefs
 * store and builds the level from a text resource, or enters creation mode for level 0. It then
 * lines up display-only balls under the camera and pulls the first one into the sling. Update and
 * HandleTouchActions route touch or mouse input to button presses, camera panning and pause
 * screens, while a pinch event zooms. Other scripts report back through BallThrown, RemoveElement,
 * CurrentSlingBallDied, CreateNewSlingBall and AddPoints. The villain count reaching zero, or the
 * ball queue running empty, ends the level, and GetAsString writes the scene back in the format
 * LoadLevel reads.
 */
using UnityEngine;

using System;
using System.IO;
using System.Globalization;
using System.Collections;


public class GameController : MonoBehaviour, LevelInfo
{
	public AudioClip m_buttonAudioClip;
	public GameObject m_ratingScreenPrefab;
	public GameObject m_ratingScreenWithoutAdsPrefab;
	public GameObject m_pauseScreenPrefab;
	public GameObject m_helpScreenPrefab;
	public GameObject m_endPoint1;
	public GameObject m_endPoint2;
	
	/// <summary>
	/// Sum of the points reported through AddPoints; ShowLevelCompleted divides it by
	/// m_totalPoints.
	/// </summary>
	public float m_points;
	
	public GameObject m_slingBallPrefab;
	/// <summary>
	/// The creation point is where the active ball is placed. The display point is the first queued
	/// ball's spot, and each later queued ball sits 1.8 units further along x.
	/// </summary>
	public Vector3 m_startSlingPointForCreation;
	public Vector3 m_startSlingPointForDisplay;
	public GameObject m_slingTie1;
	public GameObject m_slingTie2;
	
	/// <summary>
	/// Both arrays are matched by tag against the first field of each level record.
	/// m_villainPrefabs only decides which records count toward m_nVillains; instances always come
	/// from m_elementsPrefabs.
	/// </summary>
	public GameObject[] m_elementsPrefabs;
	public GameObject[] m_villainPrefabs;
	public GameObject m_levelElementsContainer;
	
	public TextMesh m_levelTextMesh;
	public GameObject m_levelCompletedPrefab;
	public GameObject m_levelFailedPrefab;
	/// <summary>
	/// Ball count that GetAsString writes as the first record.
	/// </summary>
	public int m_numberOfSlingBallsToSave;
	
	
	/// <summary>
	/// Set in the inspector or by a stored level of 0. When true, no level file is loaded and the
	/// player gets five balls.
	/// </summary>
	public bool m_bCreateLevel;
	
	public AudioClip m_GlassBreakClip;
	public AudioClip m_WoodHitClip;
	public AudioClip m_RockHitClip;
	public AudioClip m_LevelCompleteClip;
	public AudioClip m_LevelFailedClip;
	public AudioClip m_YelloMinionHitClip;
	
	/// <summary>
	/// Blocks Update and pinch zoom; only ContinueFromPausedState clears it.
	/// </summary>
	bool m_bPause;
	
	/// <summary>
	/// On desktop this stays true between mouse down and mouse up, so movement is polled every
	/// frame.
	/// </summary>
	bool m_bTrackMouse;
	bool m_bDragStarted;
	/// <summary>
	/// Last screen x seen during a drag, so each move is measured from the previous event rather
	/// than from the press.
	/// </summary>
	float m_dragStartPointX;
	
	/// <summary>
	/// Local y offset applied to the back-key rating screen after it is placed at the camera.
	/// </summary>
	public float m_xFarFromCameraForRating = -1.0f;
	public float m_horizontalCameraSpeed = 1.0f;
	public float m_zoomSpeed = 0.08f;
	/// <summary>
	/// Range that the camera z is clamped to after each pinch.
	/// </summary>
	public float m_minZoomAmount = -35.0f;
	public float m_maxZoomAmount = -15.0f;	
	public float m_initialTranslationCameraSpeed = 1.0f;
	
	GameObject m_currentSlingBall;
	SlingBall m_currentSlingBallScript;
	
	/// <summary>
	/// Camera pose from the scene, recorded before Start moves the camera to m_endPoint2;
	/// DoInitialCameraAnimation glides back to it.
	/// </summary>
	Vector3 m_cameraOriginalPosition = Vector3.zero;
	
	
	/// <summary>
	/// Raised once per loaded villain record and lowered in RemoveElement; reaching zero completes
	/// the level.
	/// </summary>
	int m_nVillains;
	bool m_bGameOver;
	/// <summary>
	/// Set by BallThrown and cleared by the first removal, so the camera follows only a ball in
	/// flight.
	/// </summary>
	bool m_moveCameraAlongWithBall;
	
	int m_nSlingBalls;
	/// <summary>
	/// Loop guard for DoInitialCameraAnimation; any touch-down clears it, which stops the glide so
	/// the player can pan.
	/// </summary>
	bool m_bMoveCamera = true;
	public float m_timeToDie = 4;
	/// <summary>
	/// Sum of every loaded element's points, used as the denominator of the star percentage; it
	/// stays 0 in creation mode.
	/// </summary>
	int m_totalPoints;
	
	/// <summary>
	/// Queue of display-only balls, with index 0 next in line; each ball still left adds 10 to the
	/// final percentage.
	/// </summary>
	ArrayList m_slingballs = new ArrayList();
	
	/// <summary>
	/// Scratch vector reused each frame for the follow-camera position.
	/// </summary>
	Vector3 m_cameraUpdateVector = Vector3.zero;
	int m_currentLevel = 1;
	
	void Start(){
		
		// The levels screen's CreateButton stores level 0 to start level creation.
		if(PreviewLabs.PlayerPrefs.GetInt("CurrentLevel", 1) == 0)
			m_bCreateLevel = true;
		
		// The level is loaded before the loop below so that m_nSlingBalls holds the file's ball
		// count.
		if(!m_bCreateLevel){
			m_currentLevel = PreviewLabs.PlayerPrefs.GetInt("CurrentLevel", 1);
			LoadLevel("Pack1/Level"+m_currentLevel);
			m_levelTextMesh.text = "Level:"+m_currentLevel;
		}else{
			
			m_nSlingBalls = 5;
			m_levelTextMesh.text = "Level:"+0;
		}
		
		// Queued balls are kinematic, have their collider off and are parented to the camera, so
		// they stay on screen as a counter. Example: display x of 2 puts three balls at 2, 3.8 and
		// 5.6.
		for(int i=0;i<m_nSlingBalls;i++){
			GameObject slingBall = (GameObject) Instantiate(m_slingBallPrefab,new Vector3(m_startSlingPointForDisplay.x+1.8f*i, m_startSlingPointForDisplay.y , m_startSlingPointForDisplay.z) , m_slingBallPrefab.transform.rotation);
			slingBall.rigidbody.isKinematic = true;
			slingBall.transform.parent = Camera.main.transform;
			slingBall.GetComponent<SlingBall>().SetDisplayOnly(true);
			slingBall.collider.enabled = false;
			m_slingballs.Add(slingBall);
		} 
		
		// Takes the first queued ball, so the queue holds one ball fewer afterwards.
		CreateSlingBall();
		
		// Recorded before the move below, so play starts at m_endPoint2's x and glides back here
		// one second later.
		m_cameraOriginalPosition = Camera.main.transform.position;
		
		Camera.main.transform.position = new Vector3(m_endPoint2.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z);
		
		Invoke("WaitInitialTime" , 1.0f);
		
		// Background music on this object's AudioSource follows the sound setting;
		// WorkOnBackgroundSounds repeats this check later.
		if(SoundManager.IsSoundEnabled())
			audio.Play();
		else
			audio.Stop();
		
		// The levels screen asks for help before a level; it is shown once, over the paused game.
		if(PreviewLabs.PlayerPrefs.GetInt("ShowHelp", 0) == 1){
			// The flag is cleared and flushed before the screen is shown, so help appears only
			// once.
			PreviewLabs.PlayerPrefs.SetInt("ShowHelp", 0);
			PreviewLabs.PlayerPrefs.Flush();
			m_bPause = true;
			
			GameObject helpScreen = (GameObject) Instantiate(m_helpScreenPrefab,
				Camera.main.transform.position, Camera.main.transform.rotation * m_helpScreenPrefab.transform.rotation );
			// Local translation puts the screen 16.6 units in front of the camera, and parenting
			// keeps it there while the camera moves.
			helpScreen.transform.Translate(0,0,16.6f);
			helpScreen.transform.parent = Camera.main.transform;
		}
	}
	void WaitInitialTime(){
		StartCoroutine("DoInitialCameraAnimation");
	}

	void Update(){
		// While paused or after game over, the back key, camera follow and touches are all
		// ignored.
		if(m_bPause || m_bGameOver)
			return;
		
		// Escape also reports the Android back button.
		if (Input.GetKeyDown (KeyCode.Escape) || Input.GetKeyDown (KeyCode.Menu))
		{
			m_bPause = true;
			
			GameObject  pauseScreen = null;
			
			//Show ads
			if(SeldeZo.SharedSeldeZo().m_apps.Count > 0)
			{
				// The rating screen with ads is used when the app list has entries; otherwise the
				// variant without ads is used.
				pauseScreen = (GameObject) Instantiate(m_ratingScreenPrefab,
					Camera.main.transform.position, Camera.main.transform.rotation * m_ratingScreenPrefab.transform.rotation );
			}
			else
			{
				
				pauseScreen = (GameObject) Instantiate(m_ratingScreenWithoutAdsPrefab,
					Camera.main.transform.position, Camera.main.transform.rotation * m_ratingScreenPrefab.transform.rotation );
			}
			pauseScreen.transform.Translate(0,m_xFarFromCameraForRating,0.5f);
			pauseScreen.transform.parent = Camera.main.transform;
			return;
		}
		
		// The camera only moves right here: it copies the ball's x while the camera x is at or
		// below it, so a ball bouncing back leaves the camera in place.
		if(m_moveCameraAlongWithBall && m_currentSlingBall != null && m_currentSlingBallScript.m_focusObj != null){
			if( Camera.main.transform.position.x <= m_currentSlingBall.transform.position.x){
				m_cameraUpdateVector.x = m_currentSlingBall.transform.position.x ;
				m_cameraUpdateVector.y = Camera.main.transform.position.y ;
				m_cameraUpdateVector.z = Camera.main.transform.position.z ;
				Camera.main.transform.position = m_cameraUpdateVector;
			}
		}
		
		HandleTouchActions();
	}
	
	void HandleTouchActions(){
		// On these mobile players only the first touch is read and its phase is mapped. Elsewhere
		// mouse button 0 stands in, and TouchMovedAt runs every frame while the button is held,
		// with a zero delta when the mouse is still.
		if(Application.platform == RuntimePlatform.Android 
			|| Application.platform == RuntimePlatform.IPhonePlayer
				|| Application.platform == RuntimePlatform.WP8Player){
			if (Input.touchCount > 0) {
            	if (Input.GetTouch(0).phase == TouchPhase.Began) {
					
					TouchDownAt(Input.GetTouch(0).position);
				}
				
				if (Input.GetTouch(0).phase == TouchPhase.Moved) {
					TouchMovedAt(Input.GetTouch(0).position);
				}
				
				if (Input.GetTouch(0).phase == TouchPhase.Ended) {
					TouchUpAt(Input.GetTouch(0).position);
				}
				
				if (Input.GetTouch(0).phase == TouchPhase.Canceled) {
					TouchCanceled(Input.GetTouch(0).position);
				}
			}
		}else{
			if (Input.GetMouseButtonDown (0))
			{
				TouchDownAt(Input.mousePosition);
				m_bTrackMouse = true;
			}
			
			if (Input.GetMouseButtonUp (0))
			{
				TouchUpAt(Input.mousePosition);
				m_bTrackMouse = false;
			}
			
			if(m_bTrackMouse)
				TouchMovedAt(Input.mousePosition);
		}
		
		
	}
	
	void TouchDownAt(Vector3 position){
		
		
		// Clearing this stops the initial camera glide at its next step.
		m_bMoveCamera = false;
		m_bDragStarted = true;
		m_dragStartPointX = position.x;
		
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit = new RaycastHit();
		// A hit on a Button-tagged object presses it and cancels the drag, so pressing a button
		// does not pan the camera.
		if (Physics.Raycast(ray, out hit, 1000.0f))
		{
			if(hit.transform.tag == "Button"){
				ButtonState bs = hit.transform.GetComponent<ButtonState>();
				bs.TouchDown();
				
				if(SoundManager.IsSoundEnabled())
				AudioSource.PlayClipAtPoint(m_buttonAudioClip,new Vector3(0,0,Camera.main.transform.position.z));
				
				m_bDragStarted = false;
			}
				
		}
	}
	void TouchMovedAt(Vector3 position){
		Debug.Log("TouchMovedAt 1");
		//Dont need to move the when some interactions is happening
		if(m_bDragStarted && m_currentSlingBall != null 
			&& m_currentSlingBallScript.m_focusObj == null){
			Debug.Log("TouchMovedAt 2");
			// Delta since the previous event. Example: the finger goes from x 300 to 320 with
			// speed 1, so the camera x drops by 20.
			float amountToMove = position.x - m_dragStartPointX;
			m_dragStartPointX = position.x;
			Debug.Log("TouchMovedAt 3 : amountToMove:"+amountToMove);
			
			// Dragging right is refused once the camera is left of m_endPoint1, and dragging left
			// is refused once it is right of m_endPoint2. The check runs before the move.
			if(amountToMove > 0){
				if(m_endPoint1.transform.position.x > Camera.main.transform.position.x){
					
					return;
				}
			}else{
				if(m_endPoint2.transform.position.x < Camera.main.transform.position.x)
				{
					return;
				}
			}			
				
			Camera.main.transform.position = new Vector3(
						Camera.main.transform.position.x - amountToMove * m_horizontalCameraSpeed,
						Camera.main.transform.position.y,
						Camera.main.transform.position.z);			
		}
	}
	void TouchUpAt(Vector3 position){
		m_bDragStarted = false;
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit, 1000.0f))
		{
			if(hit.transform.tag == "Button"){
				ButtonState bs = hit.transform.GetComponent<ButtonState>();
				// Only a button still marked pressed reacts, and only the one named PauseButton
				// has an action here.
				if(bs.m_bPressed){
					if(hit.transform.name == "PauseButton"){
						//Handle Pause Situation
						m_bPause = true;
						
						GameObject pauseScreen = (GameObject) Instantiate(m_pauseScreenPrefab,
							Camera.main.transform.position, Camera.main.transform.rotation * m_pauseScreenPrefab.transform.rotation );
						pauseScreen.transform.Translate(0,0,16.6f);
						
					}
				}
				
			}
				
		}
		
		// Every button is released on any lift, so a press that ends off its button is reset
		// without firing.
		GameObject[] buttons = GameObject.FindGameObjectsWithTag("Button");
		for(int i=0;i<buttons.Length;i++){
			ButtonState buttonState = buttons[i].GetComponent<ButtonState>();
			if(buttonState != null){
				buttonState.TouchUp();
			}
		}
			
	}
	
	void TouchCanceled(Vector3 position)
	{
		// Same release as in TouchUpAt, with no button action.
		GameObject[] buttons = GameObject.FindGameObjectsWithTag("Button");
		for(int i=0;i<buttons.Length;i++){
			ButtonState buttonState = buttons[i].GetComponent<ButtonState>();
			if(buttonState != null){
				buttonState.TouchUp();
			}
		}
	}
	/// <summary>
	/// Reads a resource path given without extension and joins its lines with no separator, so a
	/// record may span lines. Record 0 is the ball count, record 1 is the ball lifetime, and each
	/// later record is tag%x%y%z%rotation. Example: "3::4.5::Box%1%2%0%0.38" gives three balls, 4.5
	/// seconds and one Box at (1,2,0). Returns false only when the resource is missing.
	/// </summary>
	bool LoadLevel(string level)
    {
        string str = string.Empty;
        
		TextAsset textAsset = (TextAsset) Resources.Load(level, typeof(TextAsset));
		 if (textAsset == null)
        {
            Debug.Log (level+".txt not found or not readable");
            return false;
        }

        StringReader reader = new StringReader(textAsset.text);
		if (reader == null)
        {
            Debug.Log(level+".txt not found or not readable");
            return false;
        }

        for (; ; )
        {
            string val = reader.ReadLine();
            if (val == null)
                break;

             str += val;
        }

        // Empty segments are dropped, so "3::::4.5" still yields the count and the lifetime at
        // indexes 0 and 1.
        string[] mainGroup = str.Split(new string[]{"::"}, StringSplitOptions.RemoveEmptyEntries);
        
        for(int i=0;i<mainGroup.Length;i++){
        	
        	string localString = mainGroup[i];
        	
        	Debug.Log(localString);
        	
        	if(i == 0){
        		// Convert throws FormatException on non-numeric text, which aborts the load.
        		m_nSlingBalls = Convert.ToInt32(localString);
        	}else if(i == 1){
        		m_timeToDie = (float)Convert.ToDouble(localString, CultureInfo.InvariantCulture);
			}else{
	        	
	        	string[] subString = localString.Split(new string[]{"%"}, StringSplitOptions.RemoveEmptyEntries);
	        	
	        	// Records without exactly five fields are logged and produce no element.
	        	if(subString.Length == 5){
	        		string elementTag = subString[0];
		        	Vector3 v = Vector3.zero;
		        	v.x = (float)Convert.ToDouble(subString[1], CultureInfo.InvariantCulture);
		        	v.y = (float)Convert.ToDouble(subString[2], CultureInfo.InvariantCulture);
		        	v.z = (float)Convert.ToDouble(subString[3], CultureInfo.InvariantCulture);
		        	
		        	float rotation = (float)Convert.ToDouble(subString[4], CultureInfo.InvariantCulture);
		        	
					Debug.Log("elementTag = "+elementTag);
	        		//Got the data, now instantiate
	        		
	        		for(int j=0 ; j < m_villainPrefabs.Length ; j++){
	        			GameObject g = m_villainPrefabs[j];
	        			if(g.tag == elementTag){
	        				m_nVillains++;
	        				break;
	        			}
	        		}
	        		
	        		GameObject elementPrefab = null;
	        		for(int j=0 ; j < m_elementsPrefabs.Length ; j++){
	        			GameObject g = m_elementsPrefabs[j];
	        			if(g.tag == elementTag){
	        				 elementPrefab = m_elementsPrefabs[j];
	        				break;
	        			}
	        		}
	        		// The stored rotation is the raw quaternion z component, not degrees.
	        		// GetAsString writes rotation.z back the same way, so saving and loading keep
	        		// the value. w keeps the quaternion unit length, so the engine does not
	        		// normalize z away.
	        		Quaternion localRotation = elementPrefab.transform.rotation;
	        		localRotation.z = rotation;
	        		localRotation.w = Mathf.Sqrt(1 - localRotation.x * localRotation.x - localRotation.y * localRotation.y - rotation * rotation);
	        		
	        		GameObject element = (GameObject) Instantiate(elementPrefab,v,localRotation);
					element.transform.parent = m_levelElementsContainer.transform;
					
					// Each instance needs an Element component; its points add to the level total.
					m_totalPoints += (int)element.GetComponent<Element>().m_points;
	        		
	        	}else{
	        		Debug.Log("Some thing wrong in the creation of this level");
	        	}
        	}
        }

        return true;
    }
	
	/// <summary>
	/// Builds LoadLevel's format from the object named LevelElements. The ball count and lifetime
	/// come first, then one record per descendant using world position and rotation.z, skipping
	/// SubCollider parts and the container itself. Returns an empty string when no container
	/// exists.
	/// </summary>
	public string GetAsString(){
		
		string levelString = string.Empty;
		GameObject levelElements = GameObject.Find("LevelElements");
		
		if(levelElements != null){
			levelString += m_numberOfSlingBallsToSave;  
			
			levelString += "::"+m_timeToDie.ToString(CultureInfo.InvariantCulture);
			
			Transform[] allLevelObjects = levelElements.GetComponentsInChildren<Transform>();
			
			for(int i =0 ; i < allLevelObjects.Length; i++){
				GameObject g = allLevelObjects[i].gameObject;
				
				if(g.tag == "SubCollider"){
					continue;
				}
				
				if(g.name == "LevelElements"){
					continue;
				}
				
				// The ball count already fills the string, so every element record gets a leading
				// separator.
				if(levelString.Length != 0)
					levelString += "::";
				
				levelString += g.tag +"%"+g.transform.position.x.ToString(CultureInfo.InvariantCulture) +"%"+g.transform.position.y.ToString(CultureInfo.InvariantCulture)+"%"+g.transform.position.z.ToString(CultureInfo.InvariantCulture)+"%"+g.transform.rotation.z.ToString(CultureInfo.InvariantCulture);
			}
		}
		
		Debug.Log("levelString: "+levelString);
		
		return levelString;
	}
	
	public void ContinueFromPausedState(){
		m_bPause = false;
	}
	public void WorkOnBackgroundSounds()
	{
		if(SoundManager.IsSoundEnabled())
			audio.Play();
		else
			audio.Stop();

	}
	
	public void OnApplicationQuit()
	{
		Utilities.EndSessionLog();
	}
	
	/// <summary>
	/// Until another ball is created, drag panning and camera follow stay off, since both need a
	/// current ball.
	/// </summary>
	public void CurrentSlingBallDied(){
		m_currentSlingBall = null;
		m_currentSlingBallScript = null;		
	}
	
	void OnEnable()
	{
		// Subscribing and unsubscribing are paired, so a disabled controller gets no pinch calls.
		FingerGestures.OnPinchMove += FingerGestures_OnPinchMove;
	}
	void OnDisable()
	{
		FingerGestures.OnPinchMove -= FingerGestures_OnPinchMove;
	}
	void FingerGestures_OnPinchMove(Vector2 fingerPos1, Vector2 fingerPos2, float delta)
	{
		if(m_bPause)
			return;
		
		// Example: z of -20, delta of 50 and speed 0.08 give -16; a delta of 100 would give -12,
		// which is clamped to m_maxZoomAmount.
		Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, Camera.main.transform.position.z + m_zoomSpeed * delta);
			
		if(Camera.main.transform.position.z > m_maxZoomAmount)
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, m_maxZoomAmount); 
		else if(Camera.main.transform.position.z < m_minZoomAmount)
			Camera.main.transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, m_minZoomAmount);

	}
	
	public void AddPoints(float points){
		m_points += points;
		
	}
	
	/// <summary>
	/// Any removal stops camera follow, but only tags that match a villain prefab lower the count.
	/// </summary>
	public void RemoveElement(string elementTag){
		
		if(m_bGameOver)
			return;
		
		m_moveCameraAlongWithBall = false;
		
		// After the last ball has died there is no current ball, and the kill still counts.
		if(m_currentSlingBallScript != null)
			m_currentSlingBallScript.m_focusObj = null;
		
		for(int i=0 ; i < m_villainPrefabs.Length ; i++){
        		GameObject g = m_villainPrefabs[i];
        			if(g.tag == elementTag){
        				m_nVillains--;
        				break;
        			}
		}
		
		Debug.Log("element killed : "+ elementTag);
		// Completion is shown five seconds later. Setting m_bGameOver now blocks a pending
		// ShowLevelFailed and all further input.
		if(m_nVillains == 0){
			m_bGameOver = true;
			Invoke("ShowLevelCompleted",5);
		}
	}
	
	void CreateSlingBall(){
		
		if(m_bGameOver)
			return;
		
		// With no balls left, failure is shown three seconds later, unless a last kill ends the
		// level first.
		if(m_slingballs.Count == 0){
			Invoke("ShowLevelFailed",3);
			return;
		}
		
		
		
		m_currentSlingBall = (GameObject)m_slingballs[0];
		m_currentSlingBall.collider.enabled = true;
		m_slingballs.RemoveAt(0);
		// Unparenting frees the ball from the camera. The collider and physics are restored before
		// it gets the sling ties and the level's lifetime.
		m_currentSlingBall.transform.parent = null;
		m_currentSlingBall.transform.position = m_startSlingPointForCreation;
		m_currentSlingBall.rigidbody.isKinematic = false;
		
		m_currentSlingBallScript = m_currentSlingBall.GetComponent<SlingBall>();
		m_currentSlingBallScript.m_slingTiePoint1 = m_slingTie1;
		m_currentSlingBallScript.m_slingTiePoint2 = m_slingTie2;
		m_currentSlingBallScript.SetDisplayOnly(false);
		m_currentSlingBallScript.m_timeToDie = m_timeToDie;
	}
	
	public void BallThrown(){
		m_moveCameraAlongWithBall = true;
		// Re-arms the glide loop so that the next CreateNewSlingBall animation runs.
		m_bMoveCamera = true;
	}
	public void SlingHitToSomething()
	{
		if(SoundManager.IsSoundEnabled())
			AudioSource.PlayClipAtPoint(m_YelloMinionHitClip,new Vector3(0,0,Camera.main.transform.position.z));
	}
	
	void ShowLevelFailed(){
		
		if(m_bGameOver)
			return;
	
		audio.Stop();
		
		if(SoundManager.IsSoundEnabled())
		AudioSource.PlayClipAtPoint(m_LevelFailedClip,new Vector3(0,0,Camera.main.transform.position.z));
		
		m_bGameOver = true;
		
		GameObject l_levelFailed = (GameObject) Instantiate(m_levelFailedPrefab,
			Camera.main.transform.position, Camera.main.transform.rotation * m_levelFailedPrefab.transform.rotation );
		
		l_levelFailed.transform.Translate(0,1.5f,16.5f);
		l_levelFailed.transform.parent = Camera.main.transform;
	}
	
	void ShowLevelCompleted(){
		
		m_bGameOver = true;
		
		int levelsCompletedInPack1 = PreviewLabs.PlayerPrefs.GetInt("LevelsCompletedInPack1" , 0);
		// The stored highest completed level only ever rises.
		if(m_currentLevel > levelsCompletedInPack1 ){
			PreviewLabs.PlayerPrefs.SetInt("LevelsCompletedInPack1" , m_currentLevel);
		}
		
		audio.Stop();
		
		if(SoundManager.IsSoundEnabled())
		AudioSource.PlayClipAtPoint(m_LevelCompleteClip,new Vector3(0,0,Camera.main.transform.position.z));
		
		int stars = PreviewLabs.PlayerPrefs.GetInt ("LevelsCompletedInPack1_"+m_currentLevel+"_Stars", 0);
		int foundedStars = 0;
		// Points as a percentage of the total, plus 10 per unused ball, truncated to int. Example:
		// 650 of 1000 with two balls left gives 85, which is 2 stars. The thresholds are strict,
		// so exactly 90 also gives 2.
		int pointsInPercentage = (int)((m_points / m_totalPoints ) * 100 + m_slingballs.Count * 10);
		if(pointsInPercentage > 90){
			foundedStars = 3;
		}else if(pointsInPercentage > 70){
			foundedStars = 2;
		}else if(pointsInPercentage > 50){
			foundedStars = 1;
		}
		Debug.Log("m_totalPoints = "+m_totalPoints+"    m_points = "+	m_points+"    pointsInPercentage = "+pointsInPercentage);
		
		// The best star count is kept, while CurrentStars always holds this run's result.
		if(foundedStars > stars){
			PreviewLabs.PlayerPrefs.SetInt("LevelsCompletedInPack1_"+m_currentLevel+"_Stars", foundedStars );
		}
		PreviewLabs.PlayerPrefs.SetInt("CurrentStars", foundedStars );
		
		PreviewLabs.PlayerPrefs.Flush();
		
		
		GameObject l_levelCompletedObj = (GameObject) Instantiate(m_levelCompletedPrefab,
					Camera.main.transform.position, Camera.main.transform.rotation * m_levelCompletedPrefab.transform.rotation );
		// Placed the same way as the failed screen: 1.5 up and 16.5 ahead, then parented to the
		// camera.
		l_levelCompletedObj.transform.Translate(0,1.5f,16.5f);
		l_levelCompletedObj.transform.parent = Camera.main.transform;
					
	}
	
	public void CreateNewSlingBall(){
		
		CreateSlingBall();
		
		StartCoroutine("DoInitialCameraAnimation");
	}
	
	IEnumerator DoInitialCameraAnimation(){

			// Copying the current z into the target keeps any pinch zoom, so only x and y glide.
			m_cameraOriginalPosition.z = Camera.main.transform.position.z;
		
		
		while(m_bMoveCamera){
			
			// Moves at most m_initialTranslationCameraSpeed units every 0.02 seconds and snaps
			// when within 0.2. Example: 30 units away at speed 1 takes about 30 steps.
			Camera.main.transform.position =
							Vector3.MoveTowards(Camera.main.transform.position, m_cameraOriginalPosition,		
												m_initialTranslationCameraSpeed);
			
			if(Vector3.Distance(Camera.main.transform.position, m_cameraOriginalPosition) < 0.2f){
				Camera.main.transform.position = m_cameraOriginalPosition;
				m_bMoveCamera = false;
				break;
			}						
													
			yield return new WaitForSeconds(0.02f);
		}

	}
	
}
