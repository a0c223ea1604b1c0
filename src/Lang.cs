using System.Linq;
using UnityEngine;

public class Lang : MonoBehaviour
{
	public static Lang instance = null;
	public string currentLanguageCode;
	public string currentLanguageName;
	string[] _keys;
	string[] _texts;

	void Awake ()
	{
		instance = this;
		currentLanguageCode = PlayerPrefs.GetString ("language", "en");
		// A header row of keys, then one row a language, "en" first; an unknown code reads "en".
		string[][] rows = (Resources.Load ("lang") as TextAsset).text.Trim ().Split ('\n').Select (r => r.Trim ().Split ('|')).ToArray ();
		_keys = rows [0];
		_texts = rows.FirstOrDefault (r => r [0] == currentLanguageCode) ?? rows [1];
		currentLanguageName = getText ("name");
	}

	public string getText (string key)
	{
		return _texts [System.Array.IndexOf (_keys, key)];
	}
}
