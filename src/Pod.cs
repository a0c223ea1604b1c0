/*
 * adjustRotationSpeed copies ChallengeSetting's podRotationSpeed, so that instance must have
 * awoken first.
 */
using UnityEngine;

public class Pod : MonoBehaviour
{
	public static Pod instance = null;
	public float rotationSpeed;

	void Awake ()
	{
		instance = this;
	}

	public void adjustRotationSpeed ()
	{
		rotationSpeed = ChallengeSetting.instance.podRotationSpeed;
	}
}
