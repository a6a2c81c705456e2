/*
 * One row of the promotion panel. SetValue keeps its own copy of an entry and shows its title and
 * image; the download button opens the entry's LinkDownloadAndroid and logs the title to
 * analytics.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossPromotionItem : MonoBehaviour
{
    public CrossPromotion crossPromotion;
    public Text txtTitleGame;
    public RawImage image;


    public void SetValue(CrossPromotion _crossPromotion)
    {
        crossPromotion = CrossPromotion.instance(_crossPromotion);
        txtTitleGame.text = _crossPromotion.TitleGame;
        image.texture = _crossPromotion.texture;
    }

    public void ButtonDownload()
    {
        Application.OpenURL(crossPromotion.LinkDownloadAndroid);
        GoogleAnalyticsControl.instance.LogEventHaveLevel(TypeAnalyticsEvent.OtherLog,crossPromotion.TitleGame );
    }
}
