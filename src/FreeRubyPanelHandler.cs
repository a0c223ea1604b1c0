/*
 * Awake publishes the instance; ClickCloseMe hides the object it sits on.
 */
using UnityEngine;

public class FreeRubyPanelHandler : MonoBehaviour
{
	public static FreeRubyPanelHandler instance = null;

	void Awake ()
	{
		instance = this;
	}

	public void ClickCloseMe ()
	{
		gameObject.SetActive (false);
	}
}
