// Stand-in for Vectrosity (outside code, a line renderer): nothing is drawn; a line keeps its
// points and colour, and ZeroPointsInLine zeroes the points.
using UnityEngine;

public class VectorLine
{
	public string name;
	public Vector3[] points3;
	public Material material;
	public float lineWidth;
	public Color color;

	public VectorLine(string name, Vector3[] points, Material material, float width)
	{
		this.name = name;
		points3 = points;
		this.material = material;
		lineWidth = width;
	}
}

public static class Vector
{
	public static void SetColor(VectorLine line, Color color) { line.color = color; }

	public static void DrawLine3D(VectorLine line) { }

	public static void ZeroPointsInLine(VectorLine line)
	{
		for (int i = 0; i < line.points3.Length; i++)
			line.points3[i] = Vector3.zero;
	}
}

public static class VectorManager
{
	public static bool useDrawLine3D;
}
