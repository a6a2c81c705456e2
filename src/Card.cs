/*
 * Represents one collectible card whose front or back is shown by toggling between two content
 * objects. Init derives the lock state from amount and sets the visible side, rare star, star-rank
 * width and amount text. SwitchSide flips an unlocked card once and records the flip in the saved
 * user card data and CardHandle's count. It then posts a notice event depending on whether every
 * card is flipped.
 */
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ImageList {
	public string name;
	public Image image;
}

public class Card : MonoBehaviour {
	public int id;
	public GroupCard group;
	public int localId;
	public GameObject frameLight;
	public ImageList[] cardImage;
	public GameObject[] contentSide;
	public GameObject iconLock;
	public GameObject starRare;
	public GameObject starRank;
	public bool isLock;
	public bool isFliped;

	public int amount;
	public int side;
	public int rank;

	public int bgID;
	public int carID;
	public int rare;

	public Text textAmount;

	public BonusType bonusType;
	public float bonusValue;

	private Animator m_Anim;

	private void Start() {
		m_Anim = GetComponent<Animator>();
	}

	public void Init() {
		isLock = amount <= 0;
		// Odd rare values show the rare star.
		starRare.SetActive(rare % 2 > 0);
		iconLock.SetActive(isLock);

		if (!isLock) {
			int setTo;
			if (isFliped) {
				//If card is fliped and not lock we render the front of card
				setTo = 0;
            } else {
				setTo = 1;
            }
			SetSide(setTo);
			if(frameLight != null) {
				frameLight.SetActive(true);
			}
		} else {
			SetSide(1);
		}
		
		var star = starRank.GetComponent<RectTransform>();
		// The star strip grows 64 units wide per rank, e.g. rank 2 gives 192 by 61.
		star.sizeDelta = new Vector2(64 * (rank + 1), 61);
		textAmount.text = amount.ToString();
	}

	public void SwitchSide() {
		if (isLock || isFliped) {
			return;
		}
		m_Anim.SetTrigger("SwitchSide");
		isFliped = true;
		DataManager.s_Instance.localUserData.userCardJson.listUserCardJson[(int)group].userCards[localId].isFliped =  true;
		CardHandle.s_Instance.flipedAmount++;
		if(CardHandle.s_Instance.IsFlipedAll()) {
			this.PostEvent(EventID.HideCardNotice);
		}
		else {
			this.PostEvent(EventID.ShowCardNotice);
		}
	}

	/// <summary>
	/// Index 0 is the front and 1 the back, so newside must be 0 or 1.
	/// </summary>
	void SetSide(int newside) {
		contentSide[0].SetActive(false);
		contentSide[1].SetActive(false);
		contentSide[newside].SetActive(true);
		side = newside;
	}

	public void ChangeSide() {
		side = (side + 1) % 2;
		SetSide(side);
	}
}
