using UnityEngine;

public class Rod : MonoBehaviour
{
	// 50 and above: not registered with ChallengeSetting.
	public int autoDestroyItemIndex = 50;
}
