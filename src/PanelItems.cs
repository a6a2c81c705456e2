/*
 * Initialises the booster container each time the panel is enabled, and passes the play button on
 * to FastBuyItem.StartPlayGame.
 */
using UnityEngine;

public class PanelItems : MonoBehaviour
{
    public GameObject itemContainer;
    public GameObject boosterContainer;

    void OnEnable()
    {
        this.boosterContainer.GetComponent<BoosterContainer>().Init();
    }

    public void PlayGame()
    {
        this.itemContainer.GetComponent<FastBuyItem>().StartPlayGame();
    }
}
