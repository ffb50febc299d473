/*
 * Holds the signed-in user's name and email as EZData properties for the account dialog to bind
 * to; Update copies both from a UserJson.
 */
using EZData;

namespace Valtatro.Golf.GUI.AltaLor
{
	/// <summary>
	/// The signed-in user as the account dialog shows it.
	/// </summary>
	public class UserContext : Context
	{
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

		public void Update(UserJson user)
		{
			// With FirstName A and LastName B, Name becomes "A B"; C# joins a null part as an
			// empty string.
			Name = user.FirstName + " " + user.LastName;
			Email = user.Email;
		}
	}
}
