/*
 * Holds the UI references for one car shop entry and drives its special-condition progress bar and
 * video cooldown. UpdateProgressBar mirrors the condition's progress and switches to the buy state
 * once the condition is done. Submit plus SetTimeValue start a per-frame minutes-and-seconds
 * countdown in Update, which re-enables the video button when it runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class CarShopItem : MonoBehaviour {
	public int id;
	public GameObject frame;
	public GameObject buttonSelect;
	public GameObject buttonBuy;
	public Text textPriceGem;
	public Text textPriceCoin;
	public Text textLevel;
	public Text textSpecial;
	public SpecialCondition specialCondition;
	public ProgressBar progressBar;

	public CounterUI counterText;
	public Button watchVideo;
	/// <summary>
	/// While true, Update counts down m_InMinute and m_InSecond and refreshes counterText.
	/// </summary>
	private bool m_IsSubmitted = false;
	private int m_InMinute;
	private float m_InSecond;

	public void UpdateProgressBar(System.Action callBack = null) {
		progressBar.fill.fillAmount = specialCondition.getProgress();
		progressBar.text.text = specialCondition.ToString();

		if(specialCondition.IsDone()) {
			SetUpBuyButton();
		}
		if(callBack != null) {
			callBack();
		}
	}

	private void Update() {
		if(m_IsSubmitted) {
			m_InSecond -= Time.deltaTime;
			// When the seconds run out, one minute is taken and the seconds restart at 60, e.g.
			// SetTimeValue(3, 0) becomes 2:60 on the next frame.
			if (m_InSecond <= 0) {
				m_InMinute--;
				m_InSecond = 60f;
			}

			// Finishes at 0 minutes with under one whole second left, resetting to 5:00 and
			// unlocking the video button.
			if(m_InMinute == 0 && (int)m_InSecond == 0) {
				m_InMinute = 5;
				m_InSecond = 0;
				m_IsSubmitted = false;
				watchVideo.interactable = true;
			}
			counterText.UpdateText((int)m_InSecond, m_InMinute);
		}
	}

	public CarShopItem Submit() {
		m_IsSubmitted = true;
		return this;
	}

	public CarShopItem UnSubmit() {
		m_IsSubmitted = false;
		return this;
	}

	public void SetTimeValue(int minute, float second = 0) {
		m_InMinute = minute;
		m_InSecond = second;
	}

	public void SetUpBuyButton() {
		if (progressBar != null) {
			progressBar.objectBar.SetActive(false);
		}

		textSpecial.gameObject.SetActive(false);
		buttonBuy.SetActive(true);
		if(watchVideo != null) {
			watchVideo.gameObject.SetActive(false);
		}
		if(counterText != null) {
			counterText.gameObject.SetActive(false);
		}
	}
}

[System.Serializable]
public class ProgressBar {
	public GameObject objectBar;
	public Image fill;
	public Text text;
}
