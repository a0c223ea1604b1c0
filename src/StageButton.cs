/*
 * Shows one stage on a stage-select screen and starts that stage when the button is tapped. Start
 * labels the button with stageIndex and compares it with Config.maxLevel to pick one of three
 * looks. ClickPlay only starts the stage when that look was available or current.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageButton : MonoBehaviour {
    public GameObject availableIcon;
    public GameObject lockedIcon;
    public GameObject focusEffect;
    public int stageIndex;
    public Text stageText;
    public GameObject starIcon;
    public GameObject[] stars;

    bool _isAvailable;
    // Use this for initialization
    void Start() {
        stageText.text = stageIndex.ToString();
        var maxLevel = Config.maxLevel;

        // With maxLevel 5, stage 3 is available, stage 5 is current and stage 7 is locked.
        if (stageIndex < maxLevel)
        {
            setAvailable();
        }
        else if (stageIndex == maxLevel)
        {
            setCurrentStage();
        }
        else
        {
            setLocked();
        }
    }
    public void setAvailable() {
        starIcon.SetActive(true);
        availableIcon.SetActive(true);
        lockedIcon.SetActive(false);
        _isAvailable = true;
        _updateStar();
    }
    void _updateStar() {
        // Turns on the first starCount entries of stars, and none are switched off here.
        var starCount = Config.getChallengeStar(stageIndex);
        for (int i = 0; i < starCount; i++)
        {
            stars[i].SetActive(true);
        }
    }
    public void setCurrentStage() {
        // setAvailable must run first because it turns starIcon on, and the next line hides it
        // again.
        setAvailable();
        starIcon.SetActive(false);
        focusEffect.SetActive(true);
    }
    public void setLocked()
    {
        availableIcon.SetActive(false);
        lockedIcon.SetActive(true);
        _isAvailable = false;
    }
    public void ClickPlay()
    {
        if (!_isAvailable) {
            return;
        }
        Config.setChallengeMode();
        GUISound.instance.playTouch();
        Config.setCurrentLevel(stageIndex);
        Config.loadLevel(stageIndex);
    }
}
