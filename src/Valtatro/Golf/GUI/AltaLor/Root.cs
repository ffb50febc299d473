/*
 * Owns the model and one instance of each account dialog, and tracks which dialog is selected.
 * Assigning SelectedDialog makes that dialog the only visible one, through each dialog's Visible
 * setter. It also mirrors whether any dialog is open into Model.ShowDialog and DialogVisible, and
 * null hides all of them.
 */
using EZData;
using System.Collections.Generic;

namespace Valtatro.Golf.GUI.AltaLor
{
	public class Root : Context
	{
		public IAltaLorModel Model { get; private set; }
		
		/// <summary>
		/// Holds every dialog built in the constructor; UpdateDialogVisibility walks it, so a
		/// dialog not added here is never shown or hidden by selection.
		/// </summary>
		private List<IDialog> Dialogs;

		public AccountButtonContext AccountButton { get; private set; }
		public AccountDialog AccountDialog { get; private set; }
		public LoginDialog LoginDialog { get; private set; }
		public ForgotPasswordDialog ForgotPasswordDialog { get; private set; }
		public RedeemDialog RedeemDialog { get; private set; }
		public UserContext User { get; private set; }

		public Root(IAltaLorModel model)
		{
			Model = model;
			User = new UserContext();
			AccountButton = new AccountButtonContext(this);
			Dialogs = new List<IDialog>();
			AccountDialog = new AccountDialog(this);
			Dialogs.Add(AccountDialog);
			LoginDialog = new LoginDialog(this);
			Dialogs.Add(LoginDialog);
			ForgotPasswordDialog = new ForgotPasswordDialog(this);
			Dialogs.Add(ForgotPasswordDialog);
			RedeemDialog = new RedeemDialog(this);
			Dialogs.Add(RedeemDialog);
		}
		
		private Dialog _selectedDialog;
		public Dialog SelectedDialog
		{
			get
			{
				return _selectedDialog;
			}
            set
            {
				// Assigning the dialog that is already selected still reruns the visibility pass,
				// which calls Show on it again.
				Dialog fromDialog = _selectedDialog;
				_selectedDialog = value;
				UpdateDialogVisibility(fromDialog, _selectedDialog);
			}
		}
		
		private void UpdateDialogVisibility(Dialog fromDialog, Dialog toDialog)
		{
			Model.ShowDialog = toDialog != null;
			DialogVisible = toDialog != null;
			// Dialogs being hidden get Visible = false, which only sets the property. The target
			// gets Visible = true, which runs Start on its first showing and Show every time.
			foreach (Dialog dialog in Dialogs)
			{
				if (dialog == toDialog)
				{
					dialog.Visible = true;
				}
				else
				{
					dialog.Visible = false;
				}
			}
		}
		
		private readonly EZData.Property<bool> _privateDialogVisibleProperty = new EZData.Property<bool>();
		public EZData.Property<bool> DialogVisibleProperty
		{
			get
			{
				return _privateDialogVisibleProperty;
			}
		}

		public bool DialogVisible
		{
			get
			{
				return DialogVisibleProperty.GetValue();
			}
			set
			{
				DialogVisibleProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<bool> _privateVisibleProperty = new EZData.Property<bool>();
		public EZData.Property<bool> VisibleProperty
		{
			get
			{
				return _privateVisibleProperty;
			}
		}

		public bool Visible
		{
			get
			{
				return VisibleProperty.GetValue();
			}
			set
			{
				VisibleProperty.SetValue(value);
			}
		}
		
		/// <summary>
		/// Read by LoginDialog after a successful login to choose between the redeem dialog and
		/// closing the dialogs.
		/// </summary>
		private readonly EZData.Property<bool> _privateRedeemableProperty = new EZData.Property<bool>();
		public EZData.Property<bool> RedeemableProperty
		{
			get
			{
				return _privateRedeemableProperty;
			}
		}

		public bool Redeemable
		{
			get
			{
				return RedeemableProperty.GetValue();
			}
			set
			{
				RedeemableProperty.SetValue(value);
			}
		}

		private readonly EZData.Property<int> _privateAlertCountProperty = new EZData.Property<int>();
		public EZData.Property<int> AlertCountProperty
		{
			get
			{
				return _privateAlertCountProperty;
			}
		}

		public int AlertCount
		{
			get
			{
				return AlertCountProperty.GetValue();
			}
			set
			{
				AlertCountProperty.SetValue(value);
			}
		}
	}
}
