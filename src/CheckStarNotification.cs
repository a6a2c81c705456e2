/*
 * Exposes a static instance, set in Awake and cleared in OnDestroy, so other scripts can call
 * CheckStarNotifi to show or hide the daily button's first child.
 */
using UnityEngine;
using UnityEngine.UI;
using ObserverFramework;
public class CheckStarNotification : MonoBehaviour {
    public GameObject buttonDaily;
    public GameObject buttonMystery;
    public GameObject buttonArchivement;
    public GameObject buttonTask;
    public GameObject buttonViewAds;
    public static CheckStarNotification instance;

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        instance = null;
    }


    public void CheckStarNotifi(bool value)
    {
        // The daily button needs at least one child, because GetChild(0) throws otherwise.
        buttonDaily.transform.GetChild(0).gameObject.SetActive(value);
    }
}
