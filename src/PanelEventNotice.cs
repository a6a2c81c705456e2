/*
 * Notice popup whose buttons jump to other menu screens. Each handler opens its target through
 * MainMenu, closes panelNotice and then runs the animated Hide inherited from PopupAnim.
 */
using UnityEngine;

public class PanelEventNotice : PopupAnim
{
    public override void Show()
    {
        base.Show();
    }

    public void ButtonGotoBundlePack()
    {
        MainMenu.Instance.panelBundlePack.ShowPanel();
        MainMenu.Instance.panelNotice.ClosePanel();
        Hide();
    }

    public void ButtonGotoBoosterSystem()
    {
        MainMenu.Instance.ButtonPlay();
        MainMenu.Instance.panelNotice.ClosePanel();
        Hide();
    }

    public void ButtonGotoEventReward()
    {
        MainMenu.Instance.panelEvent.Show();
        MainMenu.Instance.panelNotice.ClosePanel();
        Hide();
    }

    public void ButtonGotoNewCar()
    {
        // The car shop is opened at index 8.
        MainMenu.Instance.ShowCarShop(8);
        MainMenu.Instance.panelNotice.ClosePanel();
        Hide();
    }
}
