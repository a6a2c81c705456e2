/*
 * A chosen-booster slot that adds a highlight background and an unselect button. The background is
 * hidden on Init and shown once a type is bound; BoosterContainer wires the button.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterShow : BoosterChosen
{
    public GameObject imgBGOn;
    public Button btnUnSelect;

    public override void Init()
    {
        base.Init();
        imgBGOn.gameObject.SetActive(false);
    }

    public override void InitListBoosters(BoosterType _boosterType)
    {
        base.InitListBoosters(_boosterType);
        imgBGOn.SetActive(true);
    }
}
