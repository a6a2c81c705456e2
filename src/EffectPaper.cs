/*
 * Throws a burst of confetti each time the object is enabled. Every paper body gets a random
 * sprite, colour, size, position and rotation plus a random 2D force, and the object deactivates
 * itself two seconds later. Awake caches each paper's Image and RectTransform in arrays matching
 * listPaper.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectPaper : MonoBehaviour {
	public Rigidbody2D[] listPaper;
	public Sprite[] listSprite;
	public Color32[] listColor;
	private Image[] m_ImageList;
	private RectTransform[] m_RectList;
	public float forceByX = 40.0f;
	public float forceByY = 10.0f;
	public float sizeMin = 10.0f;
	public float sizeMax = 50.0f;

	void Awake () {
		m_ImageList = new Image[listPaper.Length];
		m_RectList = new RectTransform[listPaper.Length];
		for (int i = 0; i < listPaper.Length; i++) {
			m_ImageList[i] = listPaper[i].gameObject.GetComponent<Image>();
			m_RectList[i] = listPaper[i].gameObject.GetComponent<RectTransform>();
		}
	}

	private void OnEnable ()
	{
		for (int i = 0; i < listPaper.Length; i++) {
			AddFoceObject(i);
		}
		Invoke("Hide", 2.0f);
	}

	void Hide() {
		if(this.gameObject != null) {
			this.gameObject.SetActive(false);
		}
	}

	void AddFoceObject(int i) {
		m_ImageList[i].sprite = listSprite[Random.Range(0, listSprite.Length)];
		m_ImageList[i].color = listColor[Random.Range(0, listColor.Length)];
		m_RectList[i].sizeDelta = new Vector2(Random.Range(sizeMin, sizeMax), Random.Range(sizeMin, sizeMax));
		m_RectList[i].anchoredPosition = new Vector2(Random.Range(-50.0f, 50.0f), Random.Range(-50.0f, 50.0f));
		// Integer overload, so the rotation is a whole degree from 0 to 359.
		listPaper[i].transform.eulerAngles = new Vector3(0, 0, Random.Range(0, 360));
		// The vertical force ranges from -4 up to forceByY, while the horizontal force is
		// symmetric around zero.
		listPaper[i].AddForce(new Vector2(Random.Range(-forceByX, forceByX), Random.Range(-4, forceByY)));
	}
}
