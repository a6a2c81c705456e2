/*
 * Draws a car from stacked UI images. ShowCar resolves the car model from the color, then fills
 * the overlay, tint, shadow and base layers from the current model group and the battle resources.
 * SetActive and SetColor afterwards toggle or tint those layers.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CarOnUI
{
    public Image[] main, overlay, color, icon;

    public Image shadow;

    /// <summary>
    /// The shadow is optional and null-checked; every entry in the four arrays must be assigned.
    /// </summary>
    public void SetActive(bool value)
    {
        foreach (Image i in main)
            i.gameObject.SetActive(value);
        foreach (Image i in overlay)
            i.gameObject.SetActive(value);
        foreach (Image i in color)
            i.gameObject.SetActive(value);
        foreach (Image i in icon)
            i.gameObject.SetActive(value);
        if (shadow != null) shadow.gameObject.SetActive(value);
    }

    public void ShowCar(CarColorEnum carcolor)
    {
        int carmodel = CarModelGroup.s_CurrentGroup.DetectCarModelByColor(carcolor);

        // Overlay layer i takes the resource sprite for this color at index i.
        for (int i = 0; i < overlay.Length; i++)
        {
			overlay[i].sprite = BattleManager.Instance.resources.GetCarByType(carcolor, i);
            overlay[i].gameObject.SetActive(true);
        }

        // Only as many tint layers as the model has color parts are shown, each tinted with the
        // color's sample color; with 2 parts and 3 images, the third image is hidden. A null part
        // keeps the image's previous sprite but still tints and shows it.
        for (int i = 0; i < color.Length; i++)
        {
            if (i < CarModelGroup.s_CurrentGroup.carList[carmodel].bodyColorPart.Length)
            {
                if (CarModelGroup.s_CurrentGroup.carList[carmodel].bodyColorPart[i] != null)
                    color[i].sprite = CarModelGroup.s_CurrentGroup.carList[carmodel].bodyColorPart[i].sprite;
                color[i].color = BattleManager.Instance.resources.GetSampleColorByType(carcolor);
                color[i].gameObject.SetActive(true);
            }
            else
            {
                color[i].gameObject.SetActive(false);
            }
        }
        if ( shadow != null)
        {
            // The shadow sprite is the model's third body sprite; if that slot is null, the
            // previous shadow sprite is kept.
            if (CarModelGroup.s_CurrentGroup.carList[carmodel].bodySprite[2] != null)
                shadow.sprite = CarModelGroup.s_CurrentGroup.carList[carmodel].bodySprite[2].sprite;
            shadow.gameObject.SetActive(true);
        }

        for (int i = 0; i < main.Length; i++)
        {
            // A base layer with no sprite is hidden and the model index is logged.
            if (CarModelGroup.s_CurrentGroup.carList[carmodel].bodySpriteBase[i].sprite == null) 
            {
                Debug.Log("model=" + carmodel);
                main[i].gameObject.SetActive(false);
            }
            else
            {
				main[i].sprite = CarModelGroup.s_CurrentGroup.carList[carmodel].bodySpriteBase[i].sprite;
				main[i].gameObject.SetActive(true);
			}
        }
    }

    /// <summary>
    /// Tints only the overlay and main layers; color parts, icons and shadow keep their colors.
    /// </summary>
    public void SetColor(Color32 value)
    {
        for (int i = 0; i < overlay.Length; i++)
        {
            overlay[i].color = value;
        }
        for (int i = 0; i < main.Length; i++)
        {
            main[i].color = value;
        }
    }
}
