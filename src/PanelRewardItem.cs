/*
 * Holds references for a reward panel: content list, fade image and message text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelRewardItem : UIPanelCommon
{
    public CarCollectContent content;
    public RawImage fade;
    public Text textMessage;
}
