using P31;

/// <summary>
/// Answers a store request with the product id on success. A paid answer is saved in the settings;
/// once the ads are removed, RemoveAds asks the store nothing and returns null.
/// </summary>
public class IapResponder : Responder<string>
{
	public const string RemoveAdsProductId = "remove_ads";

	public static IapResponder RemoveAds()
	{
		if (SettingsManager.Instance.Settings.AdsRemoved)
			return null;
		IapResponder responder = new IapResponder();
		Billing.Purchase(RemoveAdsProductId, responder.Answer);
		return responder;
	}

	public static IapResponder RestorePurchases()
	{
		IapResponder responder = new IapResponder();
		Billing.Restore(responder.Answer);
		return responder;
	}

	private void Answer(bool paid)
	{
		if (paid)
		{
			SettingsManager.Instance.Settings.AdsRemoved = true;
			SettingsManager.Instance.Save();
			RespondSuccess(RemoveAdsProductId);
		}
		else
		{
			RespondError(new ErrorResult { Message = "Not purchased" });
		}
	}
}
