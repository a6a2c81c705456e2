/*
 * Runs a ten-segment prize wheel that players spin with a free mystery spin or two gems. A spin
 * sets isRotate, so Update turns the wheel at a slowly falling speed; five seconds later
 * StopRotate picks a weighted prize, and Update then eases the wheel onto that segment. Two
 * seconds after that, StopCircleRotation grants the matching ListGift entry through GetGift and
 * re-enables the buttons. Prizes are coins, gems, gas, boost, magnet or score multiplier counters,
 * or one of four special car colors with a gem fallback.
 */
using ObserverFramework;
using UnityEngine;
using UnityEngine.UI;

public class LuckyRotate : MonoBehaviour
{
    /// <summary>
    /// Holds the prize definitions in wheel order; StopRotate's index picks from here, so entry i
    /// must match listRatio[i] and segment i.
    /// </summary>
    public Gift[] ListGift;
    public GameObject boardGift;
    public GameObject gift;

    public GameObject btnRotate;
    public GameObject imgGem;
    public GameObject txtPrice;
    public GameObject txtFree;
    private int temp;
    private GameObject itemGift;

    public Animator myAnimator;
    public Button btnDone;
    public GameObject circleRotate;
    public CarModelGroup carModelGroup;

    /// <summary>
    /// Relative weights of the ten segments, totalling 64: segment 0 wins 12 of 64 spins, and
    /// segments 8 and 9 win 2 of 64 each.
    /// </summary>
    int[] listRatio = new int[] { 12, 11, 11, 8, 7, 3, 5, 3, 2, 2 };

    bool isRotate;
    bool reward;
    /// <summary>
    /// Degrees turned per frame while spinning; it starts at 100 and falls by 10 per second.
    /// </summary>
    float speed;
    /// <summary>
    /// The winning segment, chosen by StopRotate and consumed by StopCircleRotation.
    /// </summary>
    int index;
    Quaternion quaternionTarget;

    private void OnEnable()
    {
        // Resets the spin state and the free or paid label each time the panel is shown.
        index = 0;
        speed = 100f;
        reward = false;
        isRotate = false;
        CheckFreeMystery();
        IdleMystery();
        NotifyInfo.Instance.panelRewardItem.gameObject.SetActive(false);

    }

    void Start()
    {
        // Builds one wheel item per ListGift entry, copying its colour, text, id and type.
        for (int i = 0; i < ListGift.Length; i++)
        {
            GameObject x = Instantiate(gift, Vector3.zero, Quaternion.identity);
            x.transform.SetParent(boardGift.transform);
            x.transform.localScale = Vector3.one;
            x.SetActive(true);
            x.GetComponent<ItemRotateID>().circle.color = ListGift[i].color;
            x.GetComponent<ItemRotateID>().txtDescription.text = ListGift[i].description;
            if (ListGift[i].typeItem == ItemRotateType.Car)
            {
                // Once all four special colors are unlocked, the car slot is relabelled as 15
                // gems, matching the fallback in GiftCar.
                if (CarModel.s_CarColorUnlock[(int)CarColorEnum.Special1]
                    && CarModel.s_CarColorUnlock[(int)CarColorEnum.Special2]
                    && CarModel.s_CarColorUnlock[(int)CarColorEnum.ArmorCamo1]
                    && CarModel.s_CarColorUnlock[(int)CarColorEnum.ArmorCamo2])
                    x.GetComponent<ItemRotateID>().txtDescription.text = 15 + " gems";
            }
            x.GetComponent<ItemRotateID>().id = ListGift[i].id;
            x.GetComponent<ItemRotateID>().itemType = ListGift[i].typeItem;
        }
    }

    public void ButtonRotateLucky()
    {
        // Cost of a paid spin in gems; this local shadows the field of the same name.
        int temp = 2;
        // Free mystery spins are used before gems, and only paid spins log analytics.
        if (MysteryData.GetCountMystery() > 0)
        {
            MysteryData.SubCountMystery();
            btnRotate.SetActive(false);
            AchievementControl.instance.ReportValueAchievement(AchievementCategory.DiceTurn, 1, true);
            isRotate = true;
            btnDone.interactable = false;
            // StopRotate runs after five seconds of spinning and picks the prize whatever angle
            // the wheel has reached.
            Invoke("StopRotate", 5f);
            SoundManager.Instance.SpinMystery();
        }
        else
        {
            if(BattleManager.Instance.playerInfo.gem >= temp)
            {
                BattleManager.Instance.playerInfo.SubGem(temp);
                btnRotate.SetActive(false);
                AchievementControl.instance.ReportValueAchievement(AchievementCategory.DiceTurn, 1, true);
                isRotate = true;
                btnDone.interactable = false;
                Invoke("StopRotate", 5f);
                SoundManager.Instance.SpinMystery();
                GoogleAnalyticsControl.instance.LogEventHaveLevel(TypeAnalyticsEvent.LuckyWheel, "Lucky wheel");
            }
            else
            {
                // With too few gems, the spin does not start and a notice event is posted.
                this.PostEvent(EventID.ActiveNotEnoughGem, true);
            }
        }
    }

    private void GetGift(int indexIn)
    {
        GetGift(ListGift[indexIn].typeItem);
        btnRotate.SetActive(true);
        // Refreshes the label, because a free spin may have been used up.
        CheckFreeMystery();
    }

    /// <summary>
    /// Maps a prize type to its payout: 250 or 1500 coins, 2 or 10 gas tanks, 5 or 10 gems, or one
    /// boost, magnet, score multiplier or car color.
    /// </summary>
    private void GetGift(ItemRotateType itemType)
    {
        switch (itemType)
        {
            case ItemRotateType.Boost:
                GiftBoost();
                break;
            case ItemRotateType.Coin:
                GiftCoin(250);
                break;
            case ItemRotateType.Coins:
                GiftCoin(1500);
                break;
            case ItemRotateType.Gasoline:
                GiftGasoline(2);
                break;
            case ItemRotateType.Gasolines:
                GiftGasoline(10);
                break;
            case ItemRotateType.Gems:
                GiftGem(10);
                break;
            case ItemRotateType.Magnet:
                GiftMagnet();
                break;
            case ItemRotateType.Gem:
                GiftGem(5);
                break;
            case ItemRotateType.Score:
                GiftScore();
                break;
            case ItemRotateType.Car:
                GiftCar();
                break;
        }
    }

    private void GiftBoost()
    {
        // Boost, score multiplier and magnet are counters stored in ObscuredPrefs; each win adds
        // one.
        int temp = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CountBoost");
        temp++;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CountBoost", temp);
        NotifyInfo.Instance.SetInfo("You got", "1", "Boost speed.", true, true);
    }

    private void GiftCoin(int CoinIn)
    {
        BattleManager.Instance.playerInfo.AddCoin(CoinIn);
        NotifyInfo.Instance.SetInfo("You got", CoinIn.ToString(), "coins.", true, true);
    }

    private void GiftGem(int GemIn)
    {
        BattleManager.Instance.playerInfo.AddGem(GemIn);
        NotifyInfo.Instance.SetInfo("You got", GemIn.ToString(), "gems.", true, true);
    }

    private void GiftGasoline(int GasolineIn)
    {
        BattleManager.Instance.playerInfo.AddKey(GasolineIn);
        NotifyInfo.Instance.SetInfo("You got", GasolineIn.ToString(), "tanks of gas.", true, true);
    }

    private void GiftScore()
    {
        int temp = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CountMulfactor");
        temp++;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CountMulfactor", temp);
        NotifyInfo.Instance.SetInfo("You got", "1", "x2 score.", true, true);
    }

    private void GiftMagnet()
    {
        int temp = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("CountMagnet");
        temp++;
        CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("CountMagnet", temp);
        NotifyInfo.Instance.SetInfo("You got", "1", "Magnet.", true, true);
    }

    private void GiftCar()
    {
        // The special colors are tried in this order; the first locked one is unlocked, saved and
        // shown, and the method returns.
        int countCarColor = 4;
        CarColorEnum[] carColors = new CarColorEnum[countCarColor];
        carColors[0] = CarColorEnum.Special1;
        carColors[1] = CarColorEnum.Special2;
        carColors[2] = CarColorEnum.ArmorCamo1;
        carColors[3] = CarColorEnum.ArmorCamo2;
        for (int i = 0; i < countCarColor; i++)
        {
            if (CarModel.s_CarColorUnlock[(int)carColors[i]] == false)
            {
                CarModel.s_CarColorUnlock[(int)carColors[i]] = true;
                Profile.Instance.SaveUnlockColor();
                NotifyInfo.Instance.SetInfo("Congrats, You've unlocked", "1", "special color of car.", true, true);
                var carColorEnum = carColors[i];
                var carModelId = carModelGroup.DetectCarModelByColor(carColorEnum);
                CarCollectContent carContent = NotifyInfo.Instance.panelRewardItem.content;
                carContent.carOnUI.SetActive(false);
                carContent.carOnUI.ShowCar(carColorEnum);
                NotifyInfo.Instance.panelRewardItem.gameObject.SetActive(true);
                return;
            }
        }
        // When all four are already unlocked, it pays 15 gems instead.
        BattleManager.Instance.playerInfo.AddGem(15);
        NotifyInfo.Instance.SetInfo("You got", 15.ToString(), "gems.", true, true);
    }

    private void CheckFreeMystery()
    {
        // Shows the free label while mystery spins remain, and the gem price otherwise.
        if (MysteryData.GetCountMystery() > 0)
        {
            imgGem.SetActive(false);
            txtPrice.SetActive(false);
            txtFree.SetActive(true);
        }
        else
        {
            imgGem.SetActive(true);
            txtPrice.SetActive(true);
            txtFree.SetActive(false);
        }
    }

    public void ButtonBackMenu()
	{
        SoundManager.Instance.PlayOnShoot(SoundType.MenuTrasitionOut);
       myAnimator.Play("Hide");
		// Saves consumable item data through the backup manager when leaving.
		SingletonParent<BackupManager>.instance.SubmitData<ConsumableItemDataModel>();
	}

    private void IdleMystery()
    {
        btnRotate.SetActive(true);
        btnDone.interactable = true;
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void Update()
    {

        if (isRotate)
        {
            // Example: at 60 fps, speed drops by about 0.17 per frame, so after the five-second
            // spin it is near 50 degrees per frame.
            speed -= Time.deltaTime * 10;
            circleRotate.transform.Rotate(0, 0, speed);
            //Kiểm tra xem nếu vượt quá 360 thì cho nó bằng 0
            if (circleRotate.transform.eulerAngles.z >= 360)
            {
                circleRotate.transform.eulerAngles = Vector3.zero;
            }
        }
        if (reward)
        {
            // During the two-second settle phase, the wheel eases toward quaternionTarget,
            // covering a fraction of the remaining turn each frame in proportion to 6 times
            // deltaTime.
            circleRotate.transform.rotation = Quaternion.Slerp(circleRotate.transform.rotation, quaternionTarget, 6 * Time.deltaTime);
        }

    }

    /// <summary>
    /// Hàm dừng Vòng quay lại
    /// </summary>
    private void StopRotate()
    {
        isRotate = false;
        //Mình đã chia 10 món đồ, 360/10 = 36 độ
        float angle = 36f;
        //target là biến mục tiêu mà mình nhắm tới, lúc đầu nó bằng 0
        float target = 0;
        //Biến temp để cộng tất cả ratio lại
        float temp = 0;
        //Duyệt qua biến listRatio
        for (int i = 0; i < listRatio.Length; i++)
        {
            // With the current table, the total weight is 64.
            temp += listRatio[i];
        }
        //Tạo biến ngẫu nhiên trúng món đồ
        float randomIndex = Random.Range(0, temp);
        //Lúc này index mình gán bằng số lượng món đồ - 1
        index = listRatio.Length - 1;
        // Walks the weights, subtracting each one until the roll falls inside a segment. Example:
        // a roll of 30 becomes 18 after segment 0 and 7 after segment 1, and 7 is less than 11, so
        // index is 2. The float roll can equal 64, which passes every segment, and then the preset
        // last index applies.
        for (int i = 0; i < listRatio.Length; i++)
        {
            //Nếu mà số ngẫu nhiên nhỏ hơn tỉ lệ của món đồ
            if (randomIndex < listRatio[i])
            {
                //thì gán index bằng i
                index = i;
                break;
            }
            else
            {
                randomIndex -= listRatio[i];
            }
        }

        // Start angle of the winning segment: index 2 gives 72 degrees.
        target += index * angle;
        //cho random target (sẽ dừng lại) nhỏ hơn 3 so với góc mục tiêu và lớn hơn 3
        randomIndex = Random.Range(target + 3, target + angle - 3);
        // The stop angle is random within the segment, kept 3 degrees from each edge, plus an
        // 18-degree offset of half a segment. For index 2 the roll is between 75 and 105, so the
        // wheel settles between 93 and 123 degrees.
        quaternionTarget = Quaternion.Euler(0, 0, randomIndex + 18);

        reward = true;
        SoundManager.Instance.StopSpinLoop();
        SoundManager.Instance.PlayOnShoot(SoundType.SpinWin);
        // Gives the settle phase two seconds before the prize is granted.
        Invoke("StopCircleRotation", 2f);
    }

    /// <summary>
    /// Ends the settle phase, grants the prize for index and restores the buttons; speed returns to
    /// 100 for the next spin.
    /// </summary>
    private void StopCircleRotation()
    {
        speed = 100;
        reward = false;
        isRotate = false;
        GetGift(index);
        btnRotate.SetActive(true);
        index = 0;
        btnDone.interactable = true;
    }
}
