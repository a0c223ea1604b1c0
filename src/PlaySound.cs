/*
 * Awake publishes the instance; playCatchedDiamond plays its clip once, and only while sound_on is
 * 1 or unsaved.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour
{
	public static PlaySound instance = null;
	public AudioSource soundSource;
	public AudioClip catchedDiamondClip;

	void Awake ()
	{
		instance = this;
	}

	public void playCatchedDiamond ()
	{
		if (PlayerPrefs.GetInt ("sound_on", 1) == 1) {
			soundSource.PlayOneShot (catchedDiamondClip);
		}
	}
}
