/*
 * Builds one bundle card in the shop. Init takes a BundleGroup and clones the hidden Pack template
 * once per reward collect and once per gift attached to each collect, then fills the card's price,
 * name and sale labels. ButtonPurchase later reads the stored group to decide how to buy it: the
 * free bundle is granted straight through the bundle panel, and every other type goes to the
 * in-app purchase controller. The two enums list the reward kinds and the purchasable product ids
 * used by the bundle data.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Reward kinds used by collects and gifts; Init hides the row of any collect whose kind name
/// contains "Gift".
/// </summary>
public enum TypeBundlePack
{
    Coin = 0,
    Gem,
    Exp,
    Card,
    Lotto,
    LuckyWheel,
    BooterShield,
    BooterSuperWeapon,
    BooterMultiphyPoint,
    BooterRecoverFullHP,
    BooterX2Stats,
    BooterX2Drones,
    GiftBooster,
    GiftDrone,
    GiftPaintCar,
    GiftNewCar,
    Gift_Soda_Gem,
    Gift_Soda_Coin,
    Gift_Snow_Gem,
    Gift_Snow_Coin,
    Gift_Snow_Booter,
    Gift_Booter,
    Gift_Fill_Energy_Key,
    Gift_LuckyWheel,
    Gift_Card,
    Gift_DrawCards,
    Gift_Ticket_Lotto,
    Gift_Hammer,
    Gift_SniperBuff,
    Gift_CoinBuff,
    Gift_BoosterBuff
}

public enum TypeIAP
{
    Bundle1 = 0,
    Bundle2,
    Bundle3,
    Bundle4,
    Bundle5,
    Bundle6,
    Bundle7,
    FreeBundle,
    Bundle13a,
    Bundle13b,
    SpecialPack01,
    SpecialPack02,
    SpecialPack03,
    SpecialPack04,
    SpecialPack05,
    SpecialPack06,
    SpecialPack07,
    SpecialPack08,
    SpecialPack09,
    SpecialPack010,
    SpecialPack011,
    SpecialPack012,
}


public class BundlePackItem : MonoBehaviour
{
    public Text txtPrice;
    public Text txtName;
    public Text txtSale;
    public Pack objItem;
    public Button btnBuy;
    public BundleGroup bundleGroup;

    public Transform[] lstEffectSnow;

    /// <summary>
    /// Substring tested against the collect's enum name, so any kind whose name contains it, such
    /// as Gift_Card or GiftDrone, gets a hidden row.
    /// </summary>
    private string HARDCODE_HIDEGIFT = "Gift";

    /// <summary>
    /// Stores the group for ButtonPurchase, then builds rows from its collects; the template stays
    /// hidden and serves only as the source for Instantiate.
    /// </summary>
    public void Init(BundleGroup bundleGroup)
    {
        this.bundleGroup = bundleGroup;
        objItem.gameObject.SetActive(false);

        for (int i = 0; i < bundleGroup.listBundleCollect.Length; i++)
        {
            BundleCollect bundleCollect = bundleGroup.listBundleCollect[i];

            Pack newBundle = Instantiate(objItem, Vector3.zero, Quaternion.identity);
            // SetParent keeps the world transform by default, so the clone's local scale and
            // position are reset afterward to sit correctly in the template's layout.
            newBundle.transform.SetParent(objItem.transform.parent);

            newBundle.transform.localScale = Vector3.one;
            newBundle.transform.localPosition = Vector3.zero;

            newBundle.txtPrice.text = bundleCollect.price;
            newBundle.imgBackGround.sprite = bundleCollect.myIconNum;

            // The mask overlay is optional on the prefab; when present it starts hidden and is
            // shown, with the collect's sprite and tint, only if the collect provides a mask
            // sprite.
            if(newBundle.imgBackGroundMaskColor != null)
            {
                newBundle.imgBackGroundMaskColor.gameObject.SetActive(false);

                if(bundleCollect.myIconNumMaskColor != null)
                {
                    newBundle.imgBackGroundMaskColor.sprite = bundleCollect.myIconNumMaskColor;
                    newBundle.imgBackGroundMaskColor.color = bundleCollect.myMaskColor;
                    newBundle.imgBackGroundMaskColor.gameObject.SetActive(true);
                }
            }
            if (bundleCollect.typeBundle.ToString().Contains(HARDCODE_HIDEGIFT))
            {
                newBundle.gameObject.SetActive(false);
            }
            else
            {
                newBundle.gameObject.SetActive(true);
            }
            // Each gift gets its own always-visible row showing its reward value as text in place
            // of a price, with the mask overlay hidden.
            if (bundleCollect.lstBundleGift != null && bundleCollect.lstBundleGift.Count > 0)
            {
                for (int j = 0; j < bundleCollect.lstBundleGift.Count; j++)
                {
                    BundleGift bundleGift = bundleCollect.lstBundleGift[j];
                    Pack item = Instantiate(objItem, Vector3.zero, Quaternion.identity);
                    item.transform.SetParent(objItem.transform.parent);
                    item.transform.localScale = Vector3.one;
                    item.transform.localPosition = Vector3.zero;
                    item.txtPrice.text = bundleGift.valueReward.ToString();
                    item.imgBackGround.sprite = bundleGift.myIconNum;
                    item.imgBackGroundMaskColor.gameObject.SetActive(false);
                    item.gameObject.SetActive(true);
                }
            }
        }

        // Header labels come from the group itself, not from any collect.
        txtPrice.text = bundleGroup.price;
        txtName.text = bundleGroup.name;
        txtSale.text = bundleGroup.saleText;
    }

    public void ButtonPurchase()
    {
        // The free bundle skips the store and reports success directly to the bundle panel; every
        // other product id goes through the IAP controller.
        if(bundleGroup.typeIAP == TypeIAP.FreeBundle)
        {
            MainMenu.Instance.panelBundlePack.PurchaseSuccess(TypeIAP.FreeBundle);
        }
        else
        {
            IAPGame.IAPController.Instance.BuyProductType(bundleGroup.typeIAP);
        }
    }
}
