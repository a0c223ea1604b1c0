/*
 * Awake publishes the instance; setBg puts sprite bg/<name> into bgImage, or null when none loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundManager : MonoBehaviour
{
	public static BackgroundManager instance = null;
	public Image bgImage;

	void Awake ()
	{
		instance = this;
	}

	public void setBg (string name)
	{
		bgImage.sprite = Resources.Load ("bg/" + name, typeof(Sprite)) as Sprite;
	}
}
