// Stand-in for FingerGestures (outside code, the touch gesture library): a component that raises
// OnPinchMove when two touches move, with the change of the gap between them as delta.
using UnityEngine;

public class FingerGestures : MonoBehaviour
{
	public delegate void PinchMoveHandler(Vector2 fingerPos1, Vector2 fingerPos2, float delta);

	public static event PinchMoveHandler OnPinchMove;

	float m_gap = -1;

	void Update()
	{
		if (Input.touchCount < 2)
		{
			m_gap = -1;
			return;
		}
		Vector2 p1 = Input.GetTouch(0).position, p2 = Input.GetTouch(1).position;
		float gap = Vector2.Distance(p1, p2);
		if (m_gap >= 0 && Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved && OnPinchMove != null)
			OnPinchMove(p1, p2, gap - m_gap);
		m_gap = gap;
	}
}
