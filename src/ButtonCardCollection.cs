/*
 * Keeps a star badge in step with card state. Start subscribes to the show and hide notice events,
 * then sets the badge from IsFlipedAll, so the badge is already correct before any event arrives.
 */
using UnityEngine;
using ObserverFramework;
using UnityEngine.UI;

public class ButtonCardCollection : MonoBehaviour {
    public GameObject star;
    void Start() {
        this.RegisterListener(EventID.ShowCardNotice, ((sender, param) => {
            this.ShowStar();
        }));
        this.RegisterListener(EventID.HideCardNotice, ((sender, param) => {
            this.HideStar();
        }));
        if(CardHandle.s_Instance.IsFlipedAll())
        {
            HideStar();
        }
        else
        {
            ShowStar();
        }
    }

    public void ShowStar()
    {
        star.SetActive(true);
    }

    public void HideStar()
    {
        star.SetActive(false);
    }
}
