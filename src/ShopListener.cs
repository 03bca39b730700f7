using UnityEngine;

/// <summary>
/// This class is an example of how you must listen for the successful purchase on the calling class.
/// </summary>
public class ShopListener : MonoBehaviour {

    protected virtual void OnEnable(){
		// The event is static, so every subscription here needs a matching removal or it outlives
		// this object.
		Shop.onBuySuccess += OnBuySuccess;
	}

	protected virtual void OnDisable(){
		Shop.onBuySuccess -= OnBuySuccess;
	}

	/// <summary>
	/// Removing a handler that is not subscribed does nothing, so a removal here after OnDisable is
	/// harmless.
	/// </summary>
	protected virtual void OnDestroy(){
		Shop.onBuySuccess -= OnBuySuccess;
	}

	/// <summary>
	/// Raises the buy success event. Important event to do everything when player buy an item.
	/// </summary>
	/// <param name="item">Item.</param>
	protected virtual void OnBuySuccess(ShopItem item){
        // Ids not listed here change nothing but are still logged below.
        switch (item.id)
        {
            case "Gold1":
                // buyCount is the amount of gold credited.
                AchievementsManager.AddGold(item.buyCount);
                break;

            case "Gold2":
                AchievementsManager.AddGold(item.buyCount);
                break;

            case "Gold3":
                AchievementsManager.AddGold(item.buyCount);
                break;

            case "Gold4":
                AchievementsManager.AddGold(item.buyCount);
                break;

            case "Gold5":
                AchievementsManager.AddGold(item.buyCount);
                break;

            case "RemoveBannerAdsWeek":
                AdsManager.Instance.DisableAds(AdsManager.AdType.Banner, AdsManager.PeriodType.Week);
                break;

            case "RemoveInterstitialAdsWeek":
                AdsManager.Instance.DisableAds(AdsManager.AdType.Interstitial, AdsManager.PeriodType.Week);
                break;
        }
        Debug.Log("[ShopListener] Was bought " + item.buyCount + " " + item.name + ". Current count of " + item.name + 
			" - " + item.CurrentCount + " / " + item.maxCount);
	}
}
