/*
 * Drives one slingshot ball, which ignores input until SetDisplayOnly(false) is called and again
 * once it has been thrown. A press that raycasts onto an object tagged MainCharacter starts a
 * drag. Each move places the ball under the pointer, clamped to m_Radius from the first tie point,
 * and redraws a four-point strap line. Release launches the ball with gravity and reports to the
 * object tagged GameController. After m_timeToDie seconds the ball is destroyed and that
 * controller is asked for a new one.
 */
using UnityEngine;

public class SlingBall : MonoBehaviour 
{
	#region member data
	public GameObject m_slingTiePoint1;
	public GameObject m_slingTiePoint2;
	public GameObject m_slingjoin;
	public GameObject m_slingjoin2;
	public Texture2D m_elasticTexture;
	
	public float m_timeToDie = 4.0f;
	
	public SphereCollider m_sphereCollider;
	
	public AudioClip m_CatapeltStrechClip;
	public AudioClip m_CatapeltStrech1Clip;
	public AudioClip m_MinionLaunchClip;
	private float m_timeSinceLastPlayedClip;
	
	/// <summary>
	/// This is the greatest pull from m_slingTiePoint1, in world units measured in the XY plane.
	/// </summary>
	private float m_Radius = 12f;
	private float m_Dist;
	private Vector3 m_MousePos;
	private Vector3 m_ScreenMouse;
	private Vector3 m_MouseOffset;
	private bool m_bPressed;
	
	private bool m_bDisplayOnly = true;
	
	public GameObject m_focusObj;
	
	private VectorLine m_line;
	private bool m_bReleased;
	
	private float m_sphereColliderRadius;
	private bool m_bTrackMouse;
	#endregion
	
	// straps
	Vector3[] m_linePoints = new Vector3[] {
		new Vector3(0,0,0), new Vector3(0,0,0), new Vector3(0,0,0), new Vector3(0,0,0)
	};
	
	void Start () 
	{
		m_sphereColliderRadius = m_sphereCollider.radius;
		// Enlarging the collider threefold lets the press raycast hit the ball from farther out;
		// TouchUpAt sets the radius to 0.4 at launch.
		m_sphereCollider.radius *= 3.0f;
	}
	
	void Update () 
	{
		if (m_bDisplayOnly)
		{
			// display only
			return;
		}
		
		if (m_bReleased)
		{
			// ball thrown
			return;
		}
		
		HandleTouchActions();
	}
	
	void HandleTouchActions()
	{
		// Touch platforms read only the first touch, and since it has one phase, at most one
		// handler runs per frame.
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.Android ||
			Application.platform == RuntimePlatform.WP8Player)
		{
			// Work on touch devices
			if (Input.touchCount > 0) 
			{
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
		}
		else
		{
			// Work as a mouse
			if (Input.GetMouseButtonDown(0))
			{
				TouchDownAt(Input.mousePosition);
				// The flag is set after the press, so this frame and every later frame until
				// release also feed TouchMovedAt.
				m_bTrackMouse = true;
			}
			
			if (Input.GetMouseButtonUp(0))
			{
				TouchUpAt(Input.mousePosition);	
				m_bTrackMouse = false;
			}
			
			if (m_bTrackMouse)
				TouchMovedAt(Input.mousePosition);
		}
	}
	
	private void TouchDownAt( Vector3 position )
	{
        Ray camRay = Camera.main.ScreenPointToRay( position );
        RaycastHit hit;
        
        if(!Physics.Raycast( camRay, out hit, 10000.0f )) 
		{
            return; // nothing in range
		}
        
		// check hit
		if (hit.transform.gameObject.tag == "MainCharacter")
		{
			m_bPressed 			= true;
			m_focusObj 			= hit.transform.gameObject;
		}
	}
	
	private void TouchMovedAt( Vector3 position )
    {
		// Moves do nothing until m_focusObj is set, as TouchDownAt does on a hit.
		if (m_focusObj)
		{
			m_MousePos = position;
	       	// The depth is the ball's distance from the camera along z, so the pointer converts to
	       	// a point on the ball's own plane.
	       	m_ScreenMouse = Camera.main.ScreenToWorldPoint (new Vector3 (m_MousePos.x,m_MousePos.y, transform.position.z - Camera.main.transform.position.z));
	       	m_MouseOffset = m_ScreenMouse - m_slingTiePoint1.transform.position;
			transform.position = new Vector3 (m_ScreenMouse.x, m_ScreenMouse.y, transform.position.z);

			// Keeping the previous pull lets the stretch sound below fire only while the strap
			// lengthens.
			float oldDistance = m_Dist;
			m_Dist = Vector2.Distance(new Vector2 (transform.position.x, transform.position.y), 
				new Vector2 (m_slingTiePoint1.transform.position.x, m_slingTiePoint1.transform.position.y));
			
			// The stretch sound plays only when the pull grew by more than 0.5 since the last
			// move and sound is on. Random.Range(1, 3) on ints gives 1 or 2, so each clip has a
			// 50% chance.
			if ((m_Dist -oldDistance) >0.5 && SoundManager.IsSoundEnabled()){
			if (Random.Range(1, 3) == 1)
			{
				AudioSource.PlayClipAtPoint(m_CatapeltStrechClip, new Vector3(0, 0, Camera.main.transform.position.z));
			}
			else
			{
				AudioSource.PlayClipAtPoint(m_CatapeltStrech1Clip, new Vector3(0, 0, Camera.main.transform.position.z));
			}	
			}
			
			// Past the limit, the ball is placed along the pointer's direction from the tie point
			// at exactly m_Radius. With the ball and the tie point at the same z, a pointer 20
			// units right of the tie point puts the ball 12 units right.
			if ((m_Dist) > m_Radius)
			{
				Vector3 newPos 	= m_MouseOffset.normalized;
				transform.position = new Vector3((newPos.x * m_Radius) + m_slingTiePoint1.transform.position.x, (newPos.y * m_Radius) + m_slingTiePoint1.transform.position.y,
					transform.position.z);
			}
			else
				transform.position = new Vector3 (m_ScreenMouse.x, m_ScreenMouse.y, transform.position.z);
			
			// set strap points
			m_linePoints[0] = m_slingTiePoint1.transform.position;
			m_linePoints[1] = m_slingjoin2.transform.position;
			m_linePoints[2] = m_slingjoin.transform.position;
			m_linePoints[3] = m_slingTiePoint2.transform.position;

			Vector.DrawLine3D(m_line);
		}
    }
	
	private void TouchUpAt( Vector3 position )
    {
		// Only a press that hit the tagged object launches; otherwise release and cancel do
		// nothing.
		if (m_bPressed) {
			m_sphereCollider.radius = 0.4f;
				// apply force
			gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;
				
				gameObject.rigidbody.useGravity = true;
				gameObject.rigidbody.mass = 2.0f;
				
				// Because the force is the offset times its own length times 46, it grows with the
				// square of the stretch: a pull of 12 gives a force of 12 × 12 × 46 = 6624.
				float distance = Vector3.Distance (transform.position, 
				                                 m_slingTiePoint1.transform.position);
				Vector3 forceVect = m_slingTiePoint1.transform.position - transform.position;
				rigidbody.AddForce (forceVect * distance * 46f);
				
				// Zeroing the points hides the straps once the ball leaves.
				Vector.ZeroPointsInLine(m_line);
				Vector.DrawLine3D(m_line);
				
				m_bPressed = false;
				
				Invoke("AskToCreateNew", m_timeToDie);
				
				// Setting this stops Update from handling any further input for this ball.
				m_bReleased = true;
				
				if (SoundManager.IsSoundEnabled())
				{
					AudioSource.PlayClipAtPoint(m_MinionLaunchClip, new Vector3(0, 0, Camera.main.transform.position.z));
				}
				
				GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().BallThrown();
			}
    }
	
	private void TouchCanceled( Vector3 position )
    {
		// A cancelled touch launches the ball just as a lifted one does.
		TouchUpAt (position);
    }
	
	public void SetDisplayOnly(bool bDisplayOnly)
	{
		m_bDisplayOnly = bDisplayOnly;
		
		// The line is built only on the first switch out of display mode, so later calls change
		// only the flag.
		if (!m_bDisplayOnly && m_line == null)
		{
			// start ball tying points
			VectorManager.useDrawLine3D = true;
			Color lineCol = new Color(0.5f, 0.25f, 0.75f);
			m_line = new VectorLine("MyLine", m_linePoints, null, 4.0f);
			Vector.SetColor (m_line, lineCol);
			
			// straps
			m_linePoints[0] = m_slingTiePoint1.transform.position;
			m_linePoints[1] = m_slingjoin2.transform.position;
			m_linePoints[2] = m_slingjoin.transform.position;
			m_linePoints[3] = m_slingTiePoint2.transform.position;
			
			Vector.DrawLine3D(m_line);
		}
	}
	
	void AskToCreateNew()
	{
		m_focusObj = null;
		// The object is destroyed one second later, after both controller calls below have run.
		Destroy(this.gameObject, 1);
		
		GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().CurrentSlingBallDied();
		GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().CreateNewSlingBall();
	}
	
	void OnCollisionEnter (Collision collision) 
	{
		// Every collision is reported, so one flight can report many times.
		GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().SlingHitToSomething();
	}
}
