/*
 * Builds a level from a text resource by instantiating item prefabs at recorded positions. Awake
 * keeps one instance in the static instance field and destroys the GameObject of any duplicate.
 * Both loaders split the file on '@'. The first segment is the header, and each later segment is
 * an item record of the form prefabIndex|x|y|z|json, whose JSON is written onto the first matching
 * component of the new object. loadChallenge also reads challenge settings from the header and
 * registers auto-destroy items, which loadClassic does not.
 */
using UnityEngine;

public class StageLoader : MonoBehaviour {
	public GameObject[] itemPrefabs;
	public static StageLoader instance = null;
	void Awake () {
        if (instance == null) {
            instance = this;
        }
        else if (instance != this) {
            Destroy(gameObject);
        }  
    }  

    public void loadChallenge(int challengeIndex = 1)
    {
        // "D1" pads to at least one digit, so index 7 loads challenge/7 and index 12 loads
        // challenge/12.
        TextAsset levelFile = Resources.Load("challenge/" + challengeIndex.ToString("D1")) as TextAsset;
        string data = levelFile.text;
        string[] result = data.Split("@"[0]);
        // The challenge header holds the background name before '|' and the ChallengeSetting JSON
        // after it.
        string[] headerParams = result[0].Split("|"[0]);
        // adjust bg
        BackgroundManager.instance.setBg(headerParams[0]);
        // adjust challenge setting
        JsonUtility.FromJsonOverwrite(headerParams[1], ChallengeSetting.instance);
        // adjust pod rotation speed
        Pod.instance.adjustRotationSpeed();
        for (var i = 1; i < result.Length; i++) {
            // search each items
            string[] nextResult = result[i].Split("|"[0]);
            // Parsing with the invariant culture means coordinates use '.' as the decimal point
            // whatever the device locale is.
            Vector3 v = new Vector3(
                (float)System.Convert.ToDecimal(nextResult[1], System.Globalization.CultureInfo.InvariantCulture),
                (float)System.Convert.ToDecimal(nextResult[2], System.Globalization.CultureInfo.InvariantCulture),
                (float)System.Convert.ToDecimal(nextResult[3], System.Globalization.CultureInfo.InvariantCulture)
            );
            GameObject g = Instantiate(this.itemPrefabs[System.Convert.ToInt32(nextResult[0])], v, Quaternion.identity);
            // Only the first of these components found on the object receives the record's JSON,
            // and they are checked in this order.
            if (g.GetComponent<Boom>() != null)
            {
                JsonUtility.FromJsonOverwrite(nextResult[4], g.GetComponent<Boom>());
            }
            else if (g.GetComponent<ItemBombFly>() != null)
            {
                JsonUtility.FromJsonOverwrite(nextResult[4], g.GetComponent<ItemBombFly>());
            }
            else if (g.GetComponent<Mouse>() != null)
            {
                JsonUtility.FromJsonOverwrite(nextResult[4], g.GetComponent<Mouse>());
            }
            else if (g.GetComponent<MysteryBox>() != null)
            {
                JsonUtility.FromJsonOverwrite(nextResult[4], g.GetComponent<MysteryBox>());
            }
            else if (g.GetComponent<Rod>() != null)
            {
                JsonUtility.FromJsonOverwrite(nextResult[4], g.GetComponent<Rod>());
            }
            Rod rod = g.GetComponent<Rod>();
            // Objects whose Rod has an autoDestroyItemIndex below 50 are handed to
            // ChallengeSetting under that index.
            if (rod.autoDestroyItemIndex < 50) {
                ChallengeSetting.instance.setDestroyObject(rod.autoDestroyItemIndex, g);
            }
        }
    }
    public void loadClassic(int levelIndex)
    {
        int fileIndex = levelIndex;
        if (levelIndex > 34)
        {
            // Levels past 34 reuse the classic files: level 35 gives 35 % 34 + 1 = 2, and level 68
            // gives 0 + 1 = 1.
            fileIndex = levelIndex % 34 + 1;
        }
        TextAsset levelFile = Resources.Load("classic/" + fileIndex.ToString("D1")) as TextAsset;
        string data = levelFile.text;
        string[] result = data.Split("@"[0]);
        // adjust bg
        BackgroundManager.instance.setBg(result[0]);
        for (var i = 1; i < result.Length; i++)
        {
            // search each items
            string[] nextResult = result[i].Split("|"[0]);
            Vector3 v = new Vector3(
                (float)System.Convert.ToDecimal(nextResult[1], System.Globalization.CultureInfo.InvariantCulture),
                (float)System.Convert.ToDecimal(nextResult[2], System.Globalization.CultureInfo.InvariantCulture),
                (float)System.Convert.ToDecimal(nextResult[3], System.Globalization.CultureInfo.InvariantCulture)
            );
            GameObject g = Instantiate(this.itemPrefabs[System.Convert.ToInt32(nextResult[0])], v, Quaternion.identity);
            if (g.GetComponent<Boom>() != null)
            {
                JsonUtility.FromJsonOverwrite(nextResult[4], g.GetComponent<Boom>());
            }
            else if (g.GetComponent<ItemBombFly>() != null)
            {
                JsonUtility.FromJsonOverwrite(nextResult[4], g.GetComponent<ItemBombFly>());
            }
            else if (g.GetComponent<Mouse>() != null)
            {
                JsonUtility.FromJsonOverwrite(nextResult[4], g.GetComponent<Mouse>());
            }
            else if (g.GetComponent<MysteryBox>() != null)
            {
                JsonUtility.FromJsonOverwrite(nextResult[4], g.GetComponent<MysteryBox>());
            }
            else if (g.GetComponent<Rod>() != null)
            {
                JsonUtility.FromJsonOverwrite(nextResult[4], g.GetComponent<Rod>());
            }
        }
    }
}
