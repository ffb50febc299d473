/*
 * Exposes one redeemable badge's fields as bindable EZData properties and runs its redeem request.
 * Redeem clears the error state, asks the model on the parent dialog's root to redeem by Id, and
 * subscribes handlers to the returned responder. The success and error handlers log an analytics
 * event and update Redeemed, Error and ErrorMessage. The completion handler clears Loading.
 */
using EZData;
using UnityEngine;

namespace Valtatro.Golf.GUI.AltaLor
{
	public class Badge : Context
	{
		/// <summary>
		/// Used only to reach root.Model, which performs the redeem and records redeemed ids.
		/// </summary>
		private RedeemDialog parentDialog;
		public Badge(RedeemDialog parentDialog)
		{
			this.parentDialog = parentDialog;
		}
		
		/// <summary>
		/// Each value lives in an EZData property so bindings see changes; the plain property
		/// beside each one reads and writes through it.
		/// </summary>
		private readonly EZData.Property<string> _privateIdProperty = new EZData.Property<string>();
		public EZData.Property<string> IdProperty
		{
			get
			{
				return _privateIdProperty;
			}
		}

		public string Id
		{
			get
			{
				return IdProperty.GetValue();
			}
			set
			{
				IdProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<string> _privateNameProperty = new EZData.Property<string>();
		public EZData.Property<string> NameProperty
		{
			get
			{
				return _privateNameProperty;
			}
		}

		public string Name
		{
			get
			{
				return NameProperty.GetValue();
			}
			set
			{
				NameProperty.SetValue(value);
			}
		}
		
		private readonly EZData.Property<int> _privateTypeProperty = new EZData.Property<int>();
		public EZData.Property<int> TypeProperty
		{
			get
			{
				return _privateTypeProperty;
			}
		}

		public int Type
		{
			get
			{
				return TypeProperty.GetValue();
			}
			set
			{
				TypeProperty.SetValue(value);
			}
		}
		
		private readonly EZData.Property<bool> _privateLockedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> LockedProperty
		{
			get
			{
				return _privateLockedProperty;
			}
		}

		public bool Locked
		{
			get
			{
				return LockedProperty.GetValue();
			}
			set
			{
				LockedProperty.SetValue(value);
			}
		}
		
		private readonly EZData.Property<bool> _privateRedeemedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> RedeemedProperty
		{
			get
			{
				return _privateRedeemedProperty;
			}
		}

		public bool Redeemed
		{
			get
			{
				return RedeemedProperty.GetValue();
			}
			set
			{
				RedeemedProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateLoadingProperty = new EZData.Property<bool>();
		public EZData.Property<bool> LoadingProperty
		{
			get
			{
				return _privateLoadingProperty;
			}
		}

		public bool Loading
		{
			get
			{
				return LoadingProperty.GetValue();
			}
			set
			{
				LoadingProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateErrorProperty = new EZData.Property<bool>();
		public EZData.Property<bool> ErrorProperty
		{
			get
			{
				return _privateErrorProperty;
			}
		}

		public bool Error
		{
			get
			{
				return ErrorProperty.GetValue();
			}
			set
			{
				ErrorProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<string> _privateErrorMessageProperty = new EZData.Property<string>();
		public EZData.Property<string> ErrorMessageProperty
		{
			get
			{
				return _privateErrorMessageProperty;
			}
		}

		public string ErrorMessage
		{
			get
			{
				return ErrorMessageProperty.GetValue();
			}
			set
			{
				ErrorMessageProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateJustRedeemedProperty = new EZData.Property<bool>();
		public EZData.Property<bool> JustRedeemedProperty
		{
			get
			{
				return _privateJustRedeemedProperty;
			}
		}

		public bool JustRedeemed
		{
			get
			{
				return JustRedeemedProperty.GetValue();
			}
			set
			{
				JustRedeemedProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Resets Loading, Error and ErrorMessage before the call so a retried redeem does not show
		/// a stale error. The responder is returned so the caller can attach its own handlers too.
		/// </summary>
		public Responder<ServiceResult> Redeem()
		{
			Loading = true;
			Error = false;
			ErrorMessage = string.Empty;
			Responder<ServiceResult> responder = parentDialog.root.Model.Redeem(Id);
			responder.Error += RedeemError;
			responder.Success += RedeemSuccess;
			responder.Complete += RedeemComplete;
			return responder;
		}

		/// <summary>
		/// Marks the badge redeemed both locally and in the model by Id. JustRedeemed is set only
		/// here, not on the code 5 error path.
		/// </summary>
		private void RedeemSuccess(ServiceResult result)
		{
			SWRedeemEvent redeemEvent = new SWRedeemEvent();
			redeemEvent.Success = true;
			redeemEvent.Badge = Name;
			Singleton<AnalyticsManager>.Instance.LogEvent(redeemEvent, false);

			Redeemed = true;
			JustRedeemed = true;
			parentDialog.root.Model.Redeemed(Id);
		}

		private void RedeemError(ErrorResult error)
		{
			SWRedeemEvent redeemEvent = new SWRedeemEvent();
			redeemEvent.Success = false;
			redeemEvent.ErrorCode = error.Code;
			redeemEvent.Badge = Name;
			Singleton<AnalyticsManager>.Instance.LogEvent(redeemEvent, false);

			// Error code 5 counts as already redeemed: the badge is marked Redeemed and reported
			// to the model as on success, but it still shows an error message and JustRedeemed
			// stays unset.
			if (error.Code == 5)
			{
				Error = true;
				ErrorMessage = "badges can only be redeemed once per account";
				Redeemed = true;
				parentDialog.root.Model.Redeemed(Id);
			}
			else
			{
				Error = true;
				// Other codes leave Redeemed unchanged, so the badge stays redeemable; the server
				// message is lowercased for display.
				ErrorMessage = error.Message.ToLower();
			}
		}

		/// <summary>
		/// Clears the Loading flag that Redeem set; neither the success handler nor the error
		/// handler clears it.
		/// </summary>
		private void RedeemComplete()
		{
			Loading = false;
		}
	}
}
