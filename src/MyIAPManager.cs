/*
 * Awake publishes the instance; ClickCloseMe hides its own object.
 */
using UnityEngine;

public class MyIAPManager : MonoBehaviour
{
	public static MyIAPManager instance = null;

	void Awake ()
	{
		instance = this;
	}

	public void ClickCloseMe ()
	{
		gameObject.SetActive (false);
	}
}
