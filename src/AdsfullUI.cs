/*
 * ClickNo hides the object this behaviour is attached to.
 */
using UnityEngine;

public class AdsfullUI : MonoBehaviour
{
	public void ClickNo ()
	{
		gameObject.SetActive (false);
	}
}
