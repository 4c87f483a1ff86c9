/*
 * Runs a first-time tutorial. If the completion flag is not stored, it waits Delay seconds, shows
 * only the first indication and freezes time. Each SetDone call moves to the next indication;
 * after the last one it hides them all, restores time and stores the flag in player prefs.
 */
using System.Collections.Generic;
using UnityEngine;

public class bl_Tutorial : MonoBehaviour
{
    public float Delay = 2;
    public List<GameObject> AllIndications = new List<GameObject>();

    public static bool isTutorial = false;

    private int CurrentIndication = 0;
    private const string TutorialKey = "jumpbox.nornerio.tutorial";

    void Awake()
    {
        // The flag is static, so it is reset here for every new scene load.
        isTutorial = false;
        if (!bl_Utils.PlayerPrefsX.GetBool(TutorialKey))
        {
            StartCoroutine(StartTutorial());
        }

    }
    System.Collections.IEnumerator StartTutorial()
    {
        // The wait uses scaled time and finishes before timeScale is set to 0.
        yield return new WaitForSeconds(Delay);
        isTutorial = true;
        foreach (GameObject item in AllIndications)
        {
            item.SetActive(false);
        }
        // AllIndications needs at least one entry, or this index throws.
        AllIndications[CurrentIndication].SetActive(true);
        Time.timeScale = 0;
    }

    public void SetDone()
    {
        CurrentIndication++;
        // With 3 indications, the third SetDone raises CurrentIndication to 3, which is greater
        // than 2, so the tutorial finishes.
        if (CurrentIndication > (AllIndications.Count - 1))
        {
            FinishTutorial();
        }
        else
        {
            NextIndication();
        }
    }
    void NextIndication()
    {
        foreach (GameObject item in AllIndications)
        {
            item.SetActive(false);
        }
        AllIndications[CurrentIndication].SetActive(true);
    }

    void FinishTutorial()
    {
        isTutorial = false;
        foreach (GameObject item in AllIndications)
        {
            item.SetActive(false);
        }
        Time.timeScale = 1;
        bl_Utils.PlayerPrefsX.SetBool(TutorialKey, true);
    }

    [ContextMenu("Reset Tutorial")]
    void ResetTutorial()
    {
        // Deletes the completion flag by the same key that is used with PlayerPrefsX.
        PlayerPrefs.DeleteKey(TutorialKey);
    }
}
