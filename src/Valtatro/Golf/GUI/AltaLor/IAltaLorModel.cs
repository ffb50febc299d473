namespace Valtatro.Golf.GUI.AltaLor
{
	/// <summary>
	/// What the account dialogs ask of the AltaLor service and the game.
	/// </summary>
	public interface IAltaLorModel
	{
		bool ShowDialog { set; }
		Responder<UserJson> Login(LoginJson login);
		Responder<ServiceResult> ForgotPassword(string email);
		Responder<ServiceResult> Redeem(string badgeId);
		void Redeemed(string badgeId);
	}
}
