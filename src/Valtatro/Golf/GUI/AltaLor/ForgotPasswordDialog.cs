/*
 * Backs the forgot-password dialog: it holds the entered Email and the loading, error and success
 * flags for binding, checks the address locally, then sends it through the root's model. Submit
 * clears earlier state and validates. For a valid address it attaches handlers to the model's
 * responder; these log analytics and set the flags, and completion clears Loading. Done returns to
 * the login dialog after success and otherwise submits, while Back always returns there.
 */
using EZData;
using System;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Valtatro.Golf.GUI.AltaLor
{
	public class ForgotPasswordDialog : Dialog
	{
		private Root root;

		public ForgotPasswordDialog(Root root)
		{
			this.root = root;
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

		private readonly EZData.Property<bool> _privateSuccessProperty = new EZData.Property<bool>();
		public EZData.Property<bool> SuccessProperty
		{
			get
			{
				return _privateSuccessProperty;
			}
		}

		public bool Success
		{
			get
			{
				return SuccessProperty.GetValue();
			}
			set
			{
				SuccessProperty.SetValue(value);
			}
		}

		public override void Back()
		{
			root.SelectedDialog = root.LoginDialog;
		}

		public void Done()
		{
			if (Success)
			{
				root.SelectedDialog = root.LoginDialog;
				return;
			}

			Submit();
		}

		public void Submit()
		{
			Loading = true;
			Error = false;
			ErrorMessage = string.Empty;
			InvalidEmail = false;
			// On a failed check Loading is reset here, because no request is sent and
			// SubmitComplete will never run.
			if (!Validate())
			{
				Loading = false;
				return;
			}
			
			Responder<ServiceResult> responder = root.Model.ForgotPassword(Email);
			responder.Error += SubmitError;
			responder.Success += SubmitSuccess;
			responder.Complete += SubmitComplete;
		}
		
		private bool Validate()
		{
			if (!IsValidEmail(Email))
			{
				Error = true;
				InvalidEmail = true;
				// Builds the message from ErrorResult code 301, the same code that flags the email
				// field in SubmitError, so local and server rejections of the address read alike.
				ErrorMessage = new ErrorResult { Code = 301 }.Message.ToLower();
				return false;
			}
			return true;
		}
		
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
		
		private void SubmitError(ErrorResult error)
		{
			SWForgotPasswordEvent swForgotPasswordEvent = new SWForgotPasswordEvent();
			swForgotPasswordEvent.Success = false;
			swForgotPasswordEvent.ErrorCode = error.Code;
			Singleton<AnalyticsManager>.Instance.LogEvent(swForgotPasswordEvent, false);
			
			Error = true;
			ErrorMessage = error.Message.ToLower();
			// Codes 301, 306 and 400 also flag the email field; any other code shows only the
			// message.
			InvalidEmail = error.Code == 301 || error.Code == 306 || error.Code == 400;
		}
		
		private void SubmitSuccess(ServiceResult result)
		{
			SWForgotPasswordEvent swForgotPasswordEvent = new SWForgotPasswordEvent();
			swForgotPasswordEvent.Success = true;
			Singleton<AnalyticsManager>.Instance.LogEvent(swForgotPasswordEvent, false);
			
			// Once Success is set, Done stops submitting and returns to the login dialog.
			Success = true;
		}
		
		private void SubmitComplete()
		{
			Loading = false;
		}
	}
}
