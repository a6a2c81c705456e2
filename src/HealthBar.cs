/*
 * Shows a health fraction by scaling the fill transform along x and colouring the sprite by bands
 * read from hex strings on `Profile`. `SetCurrentPercent` is the entry point, and `GetPercent`
 * returns the last value set.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public GameObject frame;
    public Transform percentHealth;
    public SpriteRenderer spriteHp;

    private float m_CurrentPercent = 1;
    private float m_OffsetScaleX;

    private Color  m_MyColor;

    private void OnEnable()
    {
        if(frame == null)
        {
            frame = gameObject;
        }
        m_MyColor = new Color();
    }

    public void SetCurrentPercent(float currentPercent)
    {
        // The raw value is kept unclamped, so `GetPercent` can return something like 1.2 or -0.1,
        // while the display uses the value clamped to 0..1.
        m_CurrentPercent = currentPercent;
        float clampedPercent = m_CurrentPercent;
        clampedPercent = Mathf.Clamp(clampedPercent, 0, 1);
        ChangeColorHp(clampedPercent);
        percentHealth.localScale = new Vector3(clampedPercent, percentHealth.localScale.y, percentHealth.localScale.z);
    }

    public float GetPercent()
    {
        return m_CurrentPercent;
    }

    private void ChangeColorHp(float ValueIn)
    {
        // Colour bands: exactly 1 uses `MyColor`, 0.66 up to 1 uses `Color3`, 0.3 up to 0.66 uses
        // `Color2`, and below that uses `Color1`. For example, 0.5 picks `Color2`. The input is
        // already clamped, so one branch always applies.
        if (ValueIn >= 1f)
        {
            ColorUtility.TryParseHtmlString(Profile.MyColor, out m_MyColor);
        }
        else if (ValueIn >= 0.66f)
        {
            ColorUtility.TryParseHtmlString(Profile.Color3, out m_MyColor);
        }
        else if (ValueIn >= 0.3f)
        {
            ColorUtility.TryParseHtmlString(Profile.Color2, out m_MyColor);
        }
        else if (ValueIn >= 0.0f)
        {
            ColorUtility.TryParseHtmlString(Profile.Color1, out m_MyColor);
        }
        spriteHp.color = m_MyColor;
          
    }
}
