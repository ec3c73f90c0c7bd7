using UnityEngine;

/// <summary>
/// The number shown on a level button.
/// </summary>
public class LevelButton : ShadowedTextMesh
{
	public string GetText()
	{
		return m_frontTextMesh.text;
	}
}
