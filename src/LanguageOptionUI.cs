/*
 * Holds only a static flag, which outlives scene rebuilds because it is static.
 */
using UnityEngine;

public class LanguageOptionUI : MonoBehaviour
{
	public static bool isShownSelectLanguage = false;
}
