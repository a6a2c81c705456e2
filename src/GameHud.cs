/*
 * Keeps the in-game HUD in step with the player. Observer events either refresh score and coin
 * from BattleManager's player info or set a new health target. Update eases the health bar toward
 * that target each frame and picks its colour from healthColor by the fraction shown. Awake
 * publishes the static Instance and computes the colour step width.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ObserverFramework;

public class GameHud : MonoBehaviour
{
    public static GameHud Instance { set; get; }

    public Image PlayerHealth;
    public Color32[] healthColor;
    public Text TxtPlayerScore;
    public Text TxtPlayerCoin;
    public GameObject ObjNotifi;
    public Text txtNameEmeny;
    public Text txtScoreEmeny;

    public long totalscore = 0;

    float m_HPStepValue;
    private float currentHp = 1.0f;
    private float smoothHpCurrent = 1.0f;

    void Awake()
    {
        Instance = this;
        // Fraction of the bar each colour covers; four colours give 0.25.
        m_HPStepValue = 1f / healthColor.Length;
    }

    void Start()
    {
        UpdateHealthUI(1.0f);
        PlayerHealth.color = healthColor[healthColor.Length - 1];
        this.RegisterListener(EventID.UpdateUIPlayerInfo, (sender, param) =>
        {
            UpdateUI();
        });
        this.RegisterListener(EventID.UpdatePlayerHealth, (sender, param) =>
        {
            // The parameter must be a boxed float; unboxing any other numeric type throws.
            UpdateHealthUI((float)param);
        });
    }

    Color32 GetHealthColor(float value)
    {

        // With four colours, 0.6 gives index 2; a full bar gives 4, which is clamped to 3.
        int colorIndex = Mathf.FloorToInt(value / m_HPStepValue);

        colorIndex = Mathf.Min(colorIndex, healthColor.Length - 1);

        return healthColor[colorIndex];
    }

    void Update()
    {
        if (currentHp >= 0 && Mathf.Abs(smoothHpCurrent - currentHp) > Mathf.Epsilon)
        {
            // Closes deltaTime × 5 of the remaining gap each frame, about 8% per frame at 60 fps.
            smoothHpCurrent = Mathf.Lerp(smoothHpCurrent, currentHp, Time.deltaTime * 5);
            PlayerHealth.fillAmount = smoothHpCurrent;
            PlayerHealth.color = GetHealthColor(smoothHpCurrent);
        }
    }

    void OnEnable()
    {
        ObjNotifi.SetActive(false);
    }

    public void UpdateUI()
    {
        long coin = BattleManager.Instance.playerInfo.coin;
        long kScore = BattleManager.Instance.playerInfo.killScore;
        long bScore = (long)BattleManager.Instance.playerInfo.score;
        long eScore = BattleManager.Instance.playerInfo.enemyKilled;
        totalscore = kScore + bScore + eScore;

        if (TxtPlayerCoin) {
            TxtPlayerCoin.text = coin.ToString();
        }

        if (TxtPlayerScore) {
            TxtPlayerScore.text = totalscore.ToString();
        }

    }

    public void UpdateHealthUI(float currentHealth)
    {
        currentHp = currentHealth;
    }

    void HideObjectNotifi()
    {
        ObjNotifi.SetActive(false);
    }

    public void PlayAnimationDistance()
    {
    }

    public void StopAnimationDistance()
    {
    }
}
