/*
 * Backs the login dialog: bindable email, password and status flags, local validation, and a login
 * call through the root's model. Login clears previous errors, validates, then builds a LoginJson
 * with RememberMe set and attaches handlers to the responder. On success it moves to the redeem
 * dialog when the root is Redeemable and otherwise closes the dialogs. On failure it maps server
 * codes onto the field flags. The terms-of-service link shows only while neither Loading nor Error
 * is set.
 */
using EZData;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Valtatro.Golf.GUI.AltaLor
{
	public class LoginDialog : Dialog
	{
		private Root root;

		public LoginDialog(Root root)
		{
			this.root = root;
			
			// ShowTermsOfService is recomputed whenever Loading or Error changes, keeping it in
			// step with both flags for the dialog's lifetime.
			LoadingProperty.OnChange += UpdateTermsOfService;
			ErrorProperty.OnChange += UpdateTermsOfService;
			
			// Set directly because no change event has fired yet to compute it.
			ShowTermsOfService = true;
		}

		private readonly EZData.Property<string> _privateEmailProperty = new EZData.Property<string>();
		public EZData.Property<string> EmailProperty
		{
			get
			{
				return _privateEmailProperty;
			}
		}

		public string Email
		{
			get
			{
				return EmailProperty.GetValue();
			}
			set
			{
				EmailProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<string> _privatePasswordProperty = new EZData.Property<string>();
		public EZData.Property<string> PasswordProperty
		{
			get
			{
				return _privatePasswordProperty;
			}
		}

		public string Password
		{
			get
			{
				return PasswordProperty.GetValue();
			}
			set
			{
				PasswordProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateShowTermsOfServiceProperty = new EZData.Property<bool>();
		public EZData.Property<bool> ShowTermsOfServiceProperty
		{
			get
			{
				return _privateShowTermsOfServiceProperty;
			}
		}

		public bool ShowTermsOfService
		{
			get
			{
				return ShowTermsOfServiceProperty.GetValue();
			}
			set
			{
				ShowTermsOfServiceProperty.SetValue(value);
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

		private readonly EZData.Property<bool> _privateInvalidEmailProperty = new EZData.Property<bool>();
		public EZData.Property<bool> InvalidEmailProperty
		{
			get
			{
				return _privateInvalidEmailProperty;
			}
		}

		public bool InvalidEmail
		{
			get
			{
				return InvalidEmailProperty.GetValue();
			}
			set
			{
				InvalidEmailProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateInvalidPasswordProperty = new EZData.Property<bool>();
		public EZData.Property<bool> InvalidPasswordProperty
		{
			get
			{
				return _privateInvalidPasswordProperty;
			}
		}

		public bool InvalidPassword
		{
			get
			{
				return InvalidPasswordProperty.GetValue();
			}
			set
			{
				InvalidPasswordProperty.SetValue(value);
			}
		}
		
		/// <summary>
		/// Leaving for the redeem dialog also clears loading and all error state, so a later return
		/// to login starts clean; Email and Password are kept.
		/// </summary>
		public override void Back()
		{
			root.SelectedDialog = root.RedeemDialog;
			
			Loading = false;
			Error = false;
			ErrorMessage = string.Empty;
			InvalidEmail = false;
			InvalidPassword = false;
		}

		public void Login()
		{
			Loading = true;
			Error = false;
			ErrorMessage = string.Empty;
			InvalidEmail = false;
			InvalidPassword = false;
			if (!Validate())
			{
				// Reset here because a failed check sends no request, so LoginComplete would never
				// clear it.
				Loading = false;
				return;
			}

			LoginJson login = new LoginJson();
			login.Email = Email;
			login.Password = Password;
			login.RememberMe = true;
			
			Responder<UserJson> responder = root.Model.Login(login);
			responder.Error += LoginError;
			responder.Success += LoginSuccess;
			responder.Complete += LoginComplete;
		}

		public void ForgotPassword()
		{
			root.SelectedDialog = root.ForgotPasswordDialog;
		}

		public void TermsOfService()
		{
			Application.OpenURL("http://www.gamestudio.example/gopherlaunch/tos");
		}

		/// <summary>
		/// Checks the email first and stops at the first failure, so an empty password is reported
		/// only once the address is valid. The messages come from ErrorResult codes 301 and 303,
		/// which LoginError also maps to the email and password flags.
		/// </summary>
		private bool Validate()
		{
			if (!IsValidEmail(Email))
			{
				Error = true;
				InvalidEmail = true;
				ErrorMessage = new ErrorResult { Code = 301 }.Message.ToLower();
				return false;
			}
			if (Password == null || Password.Length == 0)
			{
				Error = true;
				InvalidPassword = true;
				ErrorMessage = new ErrorResult { Code = 303 }.Message.ToLower();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same pattern as ForgotPasswordDialog.IsValidEmail; changing one without the other makes
		/// the two dialogs disagree on what counts as an address.
		/// </summary>
		private static bool IsValidEmail(string email)
		{
			if (email == null || email.Length == 0)
			{
				return false;
			}
			Regex regex = new Regex(@"^([\w\.\-\+]+)@([\w\-]+)((\.(\w){2,})+)$");
			Match match = regex.Match(email);
			if (!match.Success)
			{
				return false;
			}
			return true;
		}

		private void LoginError(ErrorResult error)
		{
			SWLoginEvent swLoginEvent = new SWLoginEvent();
			swLoginEvent.Success = false;
			swLoginEvent.ErrorCode = error.Code;
			Singleton<AnalyticsManager>.Instance.LogEvent(swLoginEvent, false);
			
			Error = true;
			ErrorMessage = error.Message.ToLower();
			// Codes 301 and 306 flag the email field and 303 flags the password field; unlike the
			// forgot-password dialog, 400 is not treated as an email error.
			InvalidEmail = error.Code == 301 || error.Code == 306;
			InvalidPassword = error.Code == 303;
		}

		private void LoginSuccess(UserJson user)
		{
			SWLoginEvent swLoginEvent = new SWLoginEvent();
			swLoginEvent.Success = true;
			Singleton<AnalyticsManager>.Instance.LogEvent(swLoginEvent, false);

			// Redeemable decides whether login goes on to the redeem dialog or closes the dialogs,
			// which through Root also sets Model.ShowDialog to false.
			if (root.Redeemable)
			{
				root.SelectedDialog = root.RedeemDialog;
			}
			else
			{
				root.SelectedDialog = null;
			}
		}

		private void LoginComplete()
		{
			Loading = false;
		}

		/// <summary>
		/// Example: with Loading true and Error false the link is hidden. After a successful call
		/// completes, both are false and it shows again, while a failed login leaves Error true and
		/// keeps it hidden.
		/// </summary>
		private void UpdateTermsOfService()
		{
			ShowTermsOfService = !Loading && !Error;
		}
	}
}
