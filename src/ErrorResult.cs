/// <summary>
/// A failed request. The codes the account dialogs handle have their own message; any other
/// code keeps the message the server or the store gave.
/// </summary>
public class ErrorResult
{
	public int Code;
	private string message;

	public string Message
	{
		get
		{
			switch (Code)
			{
			case 5:		return "Badge already redeemed";
			case 301:	return "Please enter a valid email address";
			case 303:	return "Please enter a valid password";
			case 306:	return "No account exists for this email address";
			case 400:	return "The email address was not accepted";
			default:	return message;
			}
		}
		set { message = value; }
	}
}
