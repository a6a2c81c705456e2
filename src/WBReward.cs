/*
 * Fills one reward row with gem and coin text, plus counts for booters, cards and car paint. A
 * medal sprite or a rank label is shown only when it is passed. Each of the three item groups is
 * shown only when its count is above zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class WBReward : MonoBehaviour
{
	public Image medal;
	public Text rank;
	public Text gemAmount;
	public Text coinAmount;

	public Text txtBooter;
	public Text txtCard;
	public Text txtCarPaint;

	public GameObject groupBooter;
	public GameObject groupCard;
	public GameObject groupCarPaint;
	
	public void Init(string _gemAmount, string _coinAmount, int _numBooter, int _numCard, int _numCarPaint, Sprite _medalSprite = null, string _rank = null)
	{
		// A null sprite hides the medal image, and a null rank hides the rank text, so a row can
		// show a medal, a rank, both or neither.
		if (_medalSprite != null)
		{
			medal.gameObject.SetActive(true);
			medal.sprite = _medalSprite;
		}
		else
		{
			medal.gameObject.SetActive(false);
		}

		if (_rank != null)
		{
			rank.gameObject.SetActive(true);
			rank.text = _rank;
		}
		else
		{
			rank.gameObject.SetActive(false);
		}

		gemAmount.text = _gemAmount;
		coinAmount.text = _coinAmount;

		// The count texts are always written, even for groups that end up hidden.
		txtBooter.text = _numBooter.ToString();
		txtCard.text = _numCard.ToString();
		txtCarPaint.text = _numCarPaint.ToString();

		// A zero or negative count hides the whole group.
		if (_numBooter > 0)
		{
			groupBooter.SetActive(true);
		}
		else
		{
			groupBooter.SetActive(false);
		}

		if (_numCard > 0)
		{
			groupCard.SetActive(true);
		}
		else
		{
			groupCard.SetActive(false);
		}

		if (_numCarPaint > 0)
		{
			groupCarPaint.SetActive(true);
		}
		else
		{
			groupCarPaint.SetActive(false);
		}
	}
}
