/// <summary>
/// Rewarded video ad kinds, numbered from zero in declaration order.
/// </summary>
public enum TypeVideoAds
{
	AdsRewardCoin,
	AdsRewardKey,
	AdsRewardCar,
	AdsRewardEnergy,
	AdsReReward,
}
