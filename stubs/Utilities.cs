// Stand-in for Utilities (outside code, the analytics session): ending the session is logged.
using UnityEngine;

public static class Utilities
{
	public static void EndSessionLog()
	{
		Debug.Log("analytics session ended");
	}
}
