/*
 * Awake publishes the instance; Pod reads podRotationSpeed, and setDestroyObject stores by index 0
 * to 49 and throws beyond that.
 */
using UnityEngine;

public class ChallengeSetting : MonoBehaviour
{
	public static ChallengeSetting instance = null;
	public float podRotationSpeed;
	// Items that the challenge destroys by index.
	public GameObject[] destroyObjects = new GameObject[50];

	void Awake ()
	{
		instance = this;
	}

	public void setDestroyObject (int index, GameObject g)
	{
		destroyObjects [index] = g;
	}
}
