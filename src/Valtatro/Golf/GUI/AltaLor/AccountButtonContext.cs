using EZData;

namespace Valtatro.Golf.GUI.AltaLor
{
	/// <summary>
	/// The account button: opens the account dialog when signed in, else the login dialog.
	/// </summary>
	public class AccountButtonContext : Context
	{
		private Root root;

		public AccountButtonContext(Root root)
		{
			this.root = root;
		}

		public void Open()
		{
			if (AltaLorSession.Instance.LoggedIn)
			{
				root.SelectedDialog = root.AccountDialog;
			}
			else
			{
				root.SelectedDialog = root.LoginDialog;
			}
		}
	}
}
