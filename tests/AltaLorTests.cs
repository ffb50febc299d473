using System.Collections.Generic;
using System.IO;
using Example;
using LitJson;
using UnityEngine;
using Xunit;

namespace Tests
{
	using Valtatro.Golf.GUI.AltaLor;

	public class AltaLorTests : GameTest
	{
		/// <summary>
		/// xUnit makes a fresh class instance per test, so accounts and the request log never carry
		/// over; Dispose releases the server before the base cleanup.
		/// </summary>
		private readonly AltaLorServer server;

		public AltaLorTests()
		{
			Dictionary<string, string> accounts = new Dictionary<string, string>();
			accounts["pilot@example.com"] = "orbit42";
			// The badge tests expect these ids to list as an unlocked Explorer Badge first and a
			// locked second entry.
			server = new AltaLorServer(accounts, new string[] { "badge-explorer", "badge-moon" });
			JsonData config = JsonMapper.ToObject(File.ReadAllText(Path.Combine(Scenes.DataFolder, "config.json")));
			config["altalor"]["Url"] = server.Url;
			// A unique file per instance, so a test never reads another test's server URL.
			string path = Path.Combine(Path.GetTempPath(), "config-" + System.Guid.NewGuid() + ".json");
			File.WriteAllText(path, config.ToJson());
			Scenes.ConfigUrl = "file://" + path;
		}

		public override void Dispose()
		{
			server.Dispose();
			base.Dispose();
		}

		private static Root Open()
		{
			LoadMenu();
			return Find<AltaLorViewModel>().Root;
		}

		/// <summary>
		/// Server answers arrive on a background task, so waiting means running engine frames until
		/// the condition holds, with 10 as the bound handed to Engine.RunUntil.
		/// </summary>
		private static void Wait(System.Func<bool> done)
		{
			Engine.RunUntil(done, 10);
		}

		/// <summary>
		/// The helper opens the account button first so that it can be called again on the same
		/// dialog. The wait ends when Loading is false, which covers both a server answer and input
		/// refused before any request.
		/// </summary>
		private static LoginDialog LogIn(Root root, string email, string password)
		{
			root.AccountButton.Open();
			LoginDialog login = root.LoginDialog;
			login.Email = email;
			login.Password = password;
			login.Login();
			Wait(delegate { return !login.Loading; });
			return login;
		}

		[Fact]
		public void LoginSignsInSavesTheCredentialsAndSignsInAgainAfterARestart()
		{
			Root root = Open();
			root.AccountButton.Open();
			Assert.True(root.LoginDialog.Visible);
			Assert.True(root.DialogVisible);
			Assert.Equal(1, root.AlertCount);

			LogIn(root, "pilot@example.com", "orbit42");
			Assert.True(AltaLorSession.Instance.LoggedIn);
			Assert.Equal("pilot@example.com", AltaLorSession.Instance.User.Email);
			// A successful sign-in moves the selection straight to the redeem dialog.
			Assert.Same(root.RedeemDialog, root.SelectedDialog);
			Assert.Equal("sw_login", AnalyticsService.Events[0]);
			Assert.Equal("1", AnalyticsService.Parameters[0]["success"]);

			// Reset followed by Open acts as a restart: no dialog is used, so LoggedIn can only
			// come from the saved credentials, and it arrives asynchronously, hence the wait.
			Engine.Reset();
			Open();
			Wait(delegate { return AltaLorSession.Instance.LoggedIn; });
			Assert.Equal("pilot", AltaLorSession.Instance.User.FirstName);
		}

		[Fact]
		public void LoginRefusesBadInputWithoutAskingTheServer()
		{
			Root root = Open();
			LoginDialog login = LogIn(root, "", "orbit42");
			Assert.True(login.Error && login.InvalidEmail);
			Assert.Equal("please enter a valid email address", login.ErrorMessage);
			Assert.False(login.ShowTermsOfService);

			// An address with nothing after @ is refused too.
			LogIn(root, "pilot@", "orbit42");
			Assert.True(login.InvalidEmail);

			LogIn(root, "pilot@example.com", "");
			Assert.True(login.InvalidPassword);
			// The new attempt clears InvalidEmail, so the flags reflect only the latest input.
			Assert.False(login.InvalidEmail);
			Assert.Equal("please enter a valid password", login.ErrorMessage);
			// None of the three attempts reached the server.
			Assert.Empty(server.Requests);
			Assert.False(login.Loading);
		}

		[Fact]
		public void ServerErrorsMarkTheirFieldAndLeaveTheSessionSignedOut()
		{
			Root root = Open();
			LoginDialog login = LogIn(root, "pilot@example.com", "wrong");
			Assert.True(login.Error && login.InvalidPassword && !login.InvalidEmail);
			Assert.Equal("please enter a valid password", login.ErrorMessage);
			// The server's refusal code lands in the first analytics event's parameters.
			Assert.Equal("303", AnalyticsService.Parameters[0]["errorCode"]);

			// The plus sign and the .info ending pass the client check, so this error comes from
			// the server, which has no such account.
			LogIn(root, "nobody+golf@example.info", "orbit42");
			Assert.True(login.InvalidEmail && !login.InvalidPassword);
			Assert.Equal("no account exists for this email address", login.ErrorMessage);
			Assert.False(AltaLorSession.Instance.LoggedIn);
			Assert.Same(root.LoginDialog, root.SelectedDialog);

			// Back from a failed sign-in returns to the redeem dialog and clears the error.
			login.Back();
			Assert.Same(root.RedeemDialog, root.SelectedDialog);
			Assert.False(login.Error);
		}

		[Fact]
		public void ForgotPasswordValidatesAsksTheServerAndReturnsToLogin()
		{
			Root root = Open();
			root.AccountButton.Open();
			root.LoginDialog.ForgotPassword();
			ForgotPasswordDialog forgot = root.ForgotPasswordDialog;
			Assert.True(forgot.Visible);

			forgot.Email = "pilot";
			// Done with a malformed address only validates and sends nothing.
			forgot.Done();
			Assert.True(forgot.InvalidEmail);
			Assert.Equal("please enter a valid email address", forgot.ErrorMessage);
			Assert.Empty(server.Requests);

			forgot.Email = "nobody+golf@example.info";
			forgot.Submit();
			Wait(delegate { return !forgot.Loading; });
			Assert.True(forgot.Error && forgot.InvalidEmail && !forgot.Success);
			Assert.Equal("no account exists for this email address", forgot.ErrorMessage);

			forgot.Email = "pilot@example.com";
			// Until a request succeeds, Done sends it as Submit does; after Success the same call
			// closes the dialog, as checked below.
			forgot.Done();
			Wait(delegate { return !forgot.Loading; });
			Assert.True(forgot.Success);
			Assert.False(forgot.Error);
			// One event per request sent; the malformed attempt logged none.
			Assert.Equal(new string[] { "sw_forgot_password", "sw_forgot_password" }, AnalyticsService.Events.ToArray());
			Assert.Equal("1", AnalyticsService.Parameters[1]["success"]);

			forgot.Done();
			Assert.Same(root.LoginDialog, root.SelectedDialog);
			root.LoginDialog.ForgotPassword();
			forgot.Back();
			Assert.Same(root.LoginDialog, root.SelectedDialog);
		}

		[Fact]
		public void ABadgeIsRedeemedOnceAndOtherErrorsShowTheServersMessage()
		{
			Root root = Open();
			LogIn(root, "pilot@example.com", "orbit42");
			RedeemDialog redeem = root.RedeemDialog;
			Assert.Equal(2, redeem.Badges.Count);
			Badge explorer = redeem.Badges.GetItem(0);
			Assert.Equal("Explorer Badge", explorer.Name);
			Assert.False(explorer.Locked);
			Assert.True(redeem.Badges.GetItem(1).Locked);

			explorer.Redeem();
			// Redeem sets Loading itself, before any frame runs.
			Assert.True(explorer.Loading);
			Wait(delegate { return !explorer.Loading; });
			Assert.True(explorer.Redeemed && explorer.JustRedeemed && !explorer.Error);
			// With the second badge locked, redeeming the first leaves no alert.
			Assert.Equal(0, root.AlertCount);
			Assert.False(root.Redeemable);
			Assert.Equal("Explorer Badge", AnalyticsService.Parameters[1]["badge"]);

			// Cleared by hand, so the second attempt shows that a refused redeem does not set it
			// again.
			explorer.JustRedeemed = false;
			explorer.Redeem();
			Wait(delegate { return !explorer.Loading; });
			Assert.True(explorer.Error && explorer.Redeemed && !explorer.JustRedeemed);
			Assert.Equal("badges can only be redeemed once per account", explorer.ErrorMessage);
			// Index 2, because the sign-in event is 0 and the first redeem is 1.
			Assert.Equal("5", AnalyticsService.Parameters[2]["errorCode"]);

			Badge other = redeem.Badges.GetItem(1);
			// The server does not know this id, so the redeem fails and the badge stays
			// unredeemed.
			other.Id = "badge-unknown";
			other.Redeem();
			Wait(delegate { return !other.Loading; });
			Assert.True(other.Error && !other.Redeemed);
			Assert.Equal("unknown badge.", other.ErrorMessage);
		}

		[Fact]
		public void ASuitUnlockedInTheMenuCountsItsBadgeOneFrameLater()
		{
			Engine.LoadScene(Scenes.MenuScene);
			LevelManager.Instance.GetPlayerLevel("mw-1").Crystals = 4;
			LevelManager.Instance.Save();
			// The progress is saved before Open loads the menu, and the count of 1 is checked
			// before any suit is unlocked.
			Root root = Open();
			Assert.Equal(1, root.AlertCount);

			Valtatro.Golf.GUI.Menu.Root menu = Find<Valtatro.Golf.GUI.Menu.MenuViewModel>().Root;
			menu.MainMenu.Play();
			Engine.Run(2.1f);
			menu.GalaxyMenu.Galaxies.GetItem(1).Select();
			menu.GalaxyMenu.Galaxies.GetItem(1).Unlock();
			// The count is read only after one more Engine.Step, where it has gone from 1 to 2 and
			// a badge has become redeemable.
			Engine.Step();
			Assert.Equal(2, root.AlertCount);
			Assert.True(root.Redeemable);
		}

		[Fact]
		public void TheAccountButtonOpensTheAccountDialogOnceSignedIn()
		{
			Root root = Open();
			LogIn(root, "pilot@example.com", "orbit42");
			root.AccountButton.Open();
			Assert.Same(root.AccountDialog, root.SelectedDialog);
			Assert.Equal("pilot Player", root.User.Name);
			root.AccountDialog.Redeem();
			Assert.True(root.RedeemDialog.Visible);
			root.RedeemDialog.Back();
			// Back from a redeem dialog opened through the account dialog closes every dialog
			// instead of returning to the account dialog.
			Assert.False(root.DialogVisible);
		}

		[Fact]
		public void ListenersAddedAfterTheAnswerAreCalledAtOnce()
		{
			Responder<string> done = new Responder<string>();
			List<string> calls = new List<string>();
			done.Complete += delegate { calls.Add("complete"); };
			done.RespondSuccess("paid");
			// Listeners added after RespondSuccess run at once with the stored value; the Error
			// listener is never called, and the late Complete runs too.
			done.Success += delegate(string value) { calls.Add("late " + value); };
			done.Error += delegate { calls.Add("error"); };
			done.Complete += delegate { calls.Add("late complete"); };
			Assert.Equal(new string[] { "complete", "late paid", "late complete" }, calls.ToArray());

			Responder<string> failed = new Responder<string>();
			// calls[3] is the first entry after the three above, and a count of 4 shows that the
			// late Success listener did not run after an error.
			failed.RespondError(new ErrorResult { Code = 306 });
			failed.Error += delegate(ErrorResult error) { calls.Add(error.Message); };
			failed.Success += delegate { calls.Add("success"); };
			Assert.Equal("No account exists for this email address", calls[3]);
			Assert.Equal(4, calls.Count);
		}

		[Fact]
		public void SavedCredentialsAndServerAnswersReadBack()
		{
			AltaLorSaveData saved = new AltaLorSaveData();
			// The quote checks that the password survives the JSON round trip.
			saved.Credentials = new LoginJson { Email = "pilot@example.com", Password = "or\"bit", RememberMe = true };
			AltaLorSaveData read = new AltaLorSaveData();
			read.FromJson(saved.ToJson());
			Assert.Equal("or\"bit", read.Credentials.Password);
			Assert.True(read.Credentials.RememberMe);
			// Reading a fresh save's JSON still leaves RememberMe true.
			read.FromJson(new AltaLorSaveData().ToJson());
			Assert.True(read.Credentials.RememberMe);

			UserJson user = new UserJson();
			user.FromJson("{\"id\":\"u1\",\"firstName\":\"Ada\",\"lastName\":null,\"email\":\"ada@example.com\",\"password\":null,\"dobDate\":2,\"dobMonth\":3,\"dobYear\":1990,\"goldBalance\":7,\"tokensBalance\":1,\"sex\":\"f\",\"citizenLevel\":4,\"defaultAvatar\":{\"id\":\"a\"},\"permissions\":[\"chat\",\"trade\"]}");
			Assert.Equal("Ada", user.FirstName);
			Assert.Null(user.LastName);
			Assert.Equal(1990, user.DobYear);
			Assert.NotNull(user.DefaultAvatar);
			Assert.Equal(new string[] { "chat", "trade" }, user.Permissions.ToArray());
			// A partial object changes only the fields it names, so FirstName stays from the
			// earlier read.
			user.FromJson("{\"goldBalance\":9}");
			Assert.Equal("Ada", user.FirstName);
			Assert.Equal(9, user.GoldBalance);

			PetJson pet = new PetJson();
			pet.FromJson("{\"status\":true}");
			Assert.True(pet.Status);
			Assert.Null(pet.SnapUrl);

			ServiceResult result = new ServiceResult();
			result.FromJson("{\"success\":true}");
			Assert.True(result.Success);
			// A null success and a missing one both read as true.
			result.FromJson("{\"success\":null}");
			Assert.True(result.Success);
			result.FromJson("{}");
			Assert.True(result.Success);
		}
	}
}
