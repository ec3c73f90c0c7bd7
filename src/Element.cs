using UnityEngine;

/// <summary>
/// A block or villain of a level. Hit by the sling ball it gives its points, is reported to the
/// GameController by its tag and is destroyed.
/// </summary>
public class Element : MonoBehaviour
{
	public float m_points;
	
	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.tag != "MainCharacter")
			return;
		
		GameController gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		gameController.AddPoints(m_points);
		gameController.RemoveElement(gameObject.tag);
		Destroy(gameObject);
	}
}
