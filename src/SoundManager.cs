/*
 * Caches the sound setting from stored preferences, read once on the first query; the stored flag
 * is inverted, with true meaning sound is off.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	static int soundEnabled = -1;
	
	public static bool IsSoundEnabled()
	{
		if (soundEnabled == -1)
		{
			soundEnabled = (PreviewLabs.PlayerPrefs.GetBool("SoundDisabled") == true) ? 0 : 1;
		}
		
		return (soundEnabled == 1) ? true : false;
	}
	
	public static void SetSoundEnabled(bool bEnabled)
	{
		soundEnabled = (bEnabled == true) ? 1 : 0;
		PreviewLabs.PlayerPrefs.SetBool("SoundDisabled", (bEnabled == true) ? false : true);
		PreviewLabs.PlayerPrefs.Flush();
	}
}
