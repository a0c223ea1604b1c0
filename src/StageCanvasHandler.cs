/*
 * Start and updateRuby write the saved ruby count into rubyTotalTxt as plain digits ("D1").
 */
using UnityEngine;
using UnityEngine.UI;

public class StageCanvasHandler : MonoBehaviour
{
	public static StageCanvasHandler instance = null;
	public Text rubyTotalTxt;

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
		updateRuby ();
	}

	public void updateRuby ()
	{
		rubyTotalTxt.text = Config.getRuby ().ToString ("D1");
	}
}
