/*
 * Awake publishes the shared instance. The sound and music switches are saved as PlayerPrefs flags
 * that count as on when they are 1 or were never saved. The music switches play or stop
 * musicSource at once, and turnOnMusic plays without checking the flag. The sound switches only
 * save their flag, which each one-shot checks when it plays.
 */
using UnityEngine;

public class GUISound : MonoBehaviour
{
	public static GUISound instance = null;
	public AudioSource musicSource;
	public AudioSource soundSource;
	public AudioClip touchClip;
	public AudioClip catchedDiamondClip;

	void Awake ()
	{
		instance = this;
	}

	public bool getIsSoundOn ()
	{
		return PlayerPrefs.GetInt ("sound_on", 1) == 1;
	}

	public bool getIsMusicOn ()
	{
		return PlayerPrefs.GetInt ("music_on", 1) == 1;
	}

	public void playBgMusic ()
	{
		if (getIsMusicOn ()) {
			musicSource.Play ();
		}
	}

	public void turnOnMusic ()
	{
		PlayerPrefs.SetInt ("music_on", 1);
		musicSource.Play ();
	}

	public void turnOffMusic ()
	{
		PlayerPrefs.SetInt ("music_on", 0);
		musicSource.Stop ();
	}

	public void turnOnSound ()
	{
		PlayerPrefs.SetInt ("sound_on", 1);
	}

	public void turnOffSound ()
	{
		PlayerPrefs.SetInt ("sound_on", 0);
	}

	public void playTouch ()
	{
		if (getIsSoundOn ()) {
			soundSource.PlayOneShot (touchClip);
		}
	}

	public void playCatchedDiamond ()
	{
		if (getIsSoundOn ()) {
			soundSource.PlayOneShot (catchedDiamondClip);
		}
	}
}
