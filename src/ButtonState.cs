/*
 * Swaps a renderer's shared-material texture between two images on touch and on state changes;
 * because the material is shared, every object using it changes too.
 */
using UnityEngine;

public class ButtonState : MonoBehaviour 
{
	public enum STATE { STATIC = 1, PRESSED = 2 }
	
	public bool	m_bPressed;
	public int m_state = 1;
	
	public Texture2D m_texture1;
	public Texture2D m_texture2;
	
	public bool m_isToggle;
	
	void Awake()
	{
		if (m_texture1)
			gameObject.renderer.sharedMaterial.mainTexture = m_texture1;
	}
	
	public void TouchDown()
	{
		m_bPressed = true;
		
		// Toggle buttons keep their texture on touch and change it only through SetState.
		if (!m_isToggle && m_texture2)
			gameObject.renderer.sharedMaterial.mainTexture = m_texture2;
	}
	
	public void TouchUp()
	{
		if (!m_isToggle)
		{
			if (m_texture1)
				gameObject.renderer.sharedMaterial.mainTexture = m_texture1;
		}
		else
		{
			if (m_isToggle)
			{
				if (m_bPressed)
				{
				}
			}
		}
		
		m_bPressed = false;
	}
	
	public void SetState(STATE state)
	{
		SetState((int) state);
	}
	
	public void SetState(int state)
	{
		m_state = state;
		
		// Any value other than 1 shows m_texture2.
		if (m_state == 1) // off
			gameObject.renderer.sharedMaterial.mainTexture = m_texture1;
		else // on
			gameObject.renderer.sharedMaterial.mainTexture = m_texture2;
	}
}
