/*
 * Builds and refreshes the achievement list screen. Start hides the template row, clones one row
 * per achievement from AchievementControl and applies the saved hide-completed setting;
 * ReloadListAchievement later rewrites those same rows in place. Rows are matched to achievements
 * by index, so getListAchievement has to return the same order and at least as many entries as
 * when the rows were built. The toggle stores its choice in Profile and shows or hides the
 * completed rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelAchievement : MonoBehaviour
{

    public Transform parent;
    public AchievementGroupItem itemAchievement;
    List<GameObject> lstAchievementItem = new List<GameObject>();
    public Animator myAnimator;
    public Toggle hideCompleted;
    void Start()
    {
        // The template stays in the hierarchy but inactive; each clone is activated one by one.
        itemAchievement.gameObject.SetActive(false);
        InitListAchievement();
        // Setting isOn before the listener is added keeps SwitchHide from firing for the value
        // just loaded.
        hideCompleted.isOn = Profile.Instance.HideCompletedAchivement;
        hideCompleted.onValueChanged.AddListener(SwitchHide);
    }
    
    public void Show()
    {
        myAnimator.Play("Idle");
        ReloadListAchievement();
        gameObject.SetActive(true);
    }

    public void SwitchHide(bool value)
    {
        Profile.Instance.HideCompletedAchivement = value;
        Profile.Instance.Save("HideCompleted", value ? 1 : 0);
        List<AchievementObject> _lstAchievement = AchievementControl.instance.getListAchievement();
        for (int i = 0; i < lstAchievementItem.Count; i++)
        {
            // Only completed rows are changed; unfinished rows stay active whatever the toggle
            // says.
            if (_lstAchievement[i].isDone)
            {
                lstAchievementItem[i].SetActive(!value);
            }
        }
    }

    public void InitListAchievement()
    {
        List<AchievementObject> _lstAchievement = AchievementControl.instance.getListAchievement();
        // Icons come from the first loaded asset bundle and are looked up by iconName; an object
        // that is not a Sprite becomes null through the as cast.
        AssetBundleInGame assetBundleUpgradeCar = AssetBundleManager.Instance.assetBundleInGame[0];

        for (int i = 0; i < _lstAchievement.Count; i++)
        {
            GameObject item = Instantiate(itemAchievement.gameObject, Vector3.zero, Quaternion.identity);
            // SetParent keeps world position by default, so the scale is reset to one to undo any
            // scale carried over from the parent.
            item.transform.SetParent(parent);
            item.transform.localScale = Vector3.one;
            item.SetActive(true);
            AchievementGroupItem _componentItem = item.GetComponent<AchievementGroupItem>();
            Sprite _iconSprite = assetBundleUpgradeCar.GetObjectByName(_lstAchievement[i].iconName) as Sprite;
            _componentItem.SetItemValue(_lstAchievement[i], _iconSprite);
            lstAchievementItem.Add(item);
            if (_lstAchievement[i].isDone && Profile.Instance.HideCompletedAchivement)
            {
                item.SetActive(false);
            }
        }
    }

    public void ReloadListAchievement()
    {
        List<AchievementObject> _lstAchievement = AchievementControl.instance.getListAchievement();
        List<AchievementGroupItem> sortList = new List<AchievementGroupItem>();
        AssetBundleInGame assetBundleUpgradeCar = AssetBundleManager.Instance.assetBundleInGame[0];
        // Loops over the rows already built, not over the achievement list, and reuses each row's
        // component instead of cloning.
        for (int i = 0; i < lstAchievementItem.Count; i++)
        {
            Sprite _iconSprite = assetBundleUpgradeCar.GetObjectByName(_lstAchievement[i].iconName) as Sprite;
            AchievementGroupItem _componentItem = lstAchievementItem[i].GetComponent<AchievementGroupItem>();
            _componentItem.SetItemValue(_lstAchievement[i], _iconSprite);
            sortList.Add(_componentItem);
            // Reload only ever hides rows and never reactivates them; a row it hid stays hidden
            // until SwitchHide(false) turns completed rows back on.
            if (_lstAchievement[i].isDone && Profile.Instance.HideCompletedAchivement)
            {
                _componentItem.gameObject.SetActive(false);
            }
        }
    }

    public void ButtonBack()
    {
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionOut);
        myAnimator.Play("Hide");
    }

    public void ButtonAchievement()
    {
        Plugin.GameServiceController.instance.ShowAchievement();
    }
}
