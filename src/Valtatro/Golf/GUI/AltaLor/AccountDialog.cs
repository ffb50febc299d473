namespace Valtatro.Golf.GUI.AltaLor
{
	/// <summary>
	/// Shows the signed-in user and leads to the badges.
	/// </summary>
	public class AccountDialog : Dialog
	{
		private Root root;

		public AccountDialog(Root root)
		{
			this.root = root;
		}

		protected override void Show()
		{
			root.User.Update(AltaLorSession.Instance.User);
		}

		public void Redeem()
		{
			root.SelectedDialog = root.RedeemDialog;
		}

		public override void Back()
		{
			root.SelectedDialog = null;
		}
	}
}
