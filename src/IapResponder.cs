using P31;

/// <summary>
/// Answers a store request with the product id on success.
/// </summary>
public class IapResponder : Responder<string>
{
	public const string RemoveAdsProductId = "remove_ads";

	public static IapResponder RemoveAds()
	{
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
			RespondSuccess(RemoveAdsProductId);
		}
		else
		{
			RespondError(new ErrorResult { Message = "Not purchased" });
		}
	}
}
