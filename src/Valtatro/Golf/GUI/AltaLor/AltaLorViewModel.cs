/*
 * Drives the AltaLor account screens. At Start it loads remembered credentials, builds the Root
 * and asks ConfigManager for the config; when the config arrives it sets the service Url and signs
 * in again with any saved credentials. Login, ForgotPassword and Redeem each return a Responder at
 * once, and a Post coroutine answers it later after sending JSON to Url plus a path. A successful
 * login marks the shared AltaLorSession and saves the credentials. Every frame it counts the
 * unlocked suits whose badges have not been redeemed, to drive the Root's alert.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LitJson;
using UnityEngine;

namespace Valtatro.Golf.GUI.AltaLor
{
	/// <summary>
	/// The account screens' model: builds the AltaLor Root, reads the service's Url from the config
	/// and the remembered credentials from the save, and sends the dialogs' requests to the service.
	/// </summary>
	public class AltaLorViewModel : MonoBehaviour, IAltaLorModel
	{
		public const string SaveKey = "altalor";

		private readonly AltaLorConfig config = new AltaLorConfig();
		private readonly AltaLorSaveData saveData = new AltaLorSaveData();
		/// <summary>
		/// Held only in memory and never saved, so it starts empty each time this object is
		/// created.
		/// </summary>
		private readonly List<string> redeemedBadges = new List<string>();

		public Root Root { get; private set; }

		public bool ShowDialog { get; set; }

		void Start()
		{
			AltaLorSession.Init();
			SaveManager.Instance.Load(SaveKey, saveData);
			Root = new Root(this);
			Root.Visible = true;
			// OnConfig runs only when the load succeeds; until then config keeps its constructed
			// values.
			ConfigManager.Instance.Load(false).Success += OnConfig;
		}

		void Update()
		{
			// Needs Root, which Start sets before the first Update.
			UpdateAlerts();
		}

		/// <summary>
		/// Remembered credentials sign the player in again.
		/// </summary>
		private void OnConfig(Config mainConfig)
		{
			mainConfig.Load("altalor", config);
			// Skipped when the shared session is already signed in.
			if (!AltaLorSession.Instance.LoggedIn && saveData.Credentials != null)
			{
				Login(saveData.Credentials);
			}
		}

		public Responder<UserJson> Login(LoginJson login)
		{
			Responder<UserJson> responder = new Responder<UserJson>();
			// Credentials are saved only after the service accepts them, so a failed login never
			// replaces the remembered ones.
			responder.Success += delegate(UserJson user)
			{
				AltaLorSession.Instance.LoggedIn = true;
				AltaLorSession.Instance.User = user;
				saveData.Credentials = login;
				SaveManager.Instance.Save(SaveKey, saveData);
			};
			StartCoroutine(Post("/login", login.ToJson(), responder, new UserJson()));
			return responder;
		}

		public Responder<ServiceResult> ForgotPassword(string email)
		{
			Dictionary<string, string> request = new Dictionary<string, string>();
			request["email"] = email;
			Responder<ServiceResult> responder = new Responder<ServiceResult>();
			StartCoroutine(Post("/forgotpassword", JsonMapper.ToJson(request), responder, new ServiceResult()));
			return responder;
		}

		public Responder<ServiceResult> Redeem(string badgeId)
		{
			Dictionary<string, string> request = new Dictionary<string, string>();
			// When signed out, an empty email is sent rather than reading User.
			request["email"] = AltaLorSession.Instance.LoggedIn ? AltaLorSession.Instance.User.Email : string.Empty;
			request["badge"] = badgeId;
			Responder<ServiceResult> responder = new Responder<ServiceResult>();
			StartCoroutine(Post("/redeem", JsonMapper.ToJson(request), responder, new ServiceResult()));
			return responder;
		}

		public void Redeemed(string badgeId)
		{
			redeemedBadges.Add(badgeId);
			// Recounts at once, so the alert drops without waiting for the next frame.
			UpdateAlerts();
		}

		/// <summary>
		/// Counts the badges of unlocked suits not yet redeemed.
		/// </summary>
		private void UpdateAlerts()
		{
			int count = 0;
			foreach (Suit suit in LevelManager.Instance.Suits)
			{
				// Example: suits A and B carry badges, A is unlocked and B locked, and nothing is
				// redeemed; the count is 1 and Redeemable is true.
				if (suit.Badge != null && LevelManager.Instance.GetPlayerSuit(suit.Id).Unlocked && !redeemedBadges.Contains(suit.Badge.Id))
				{
					count++;
				}
			}
			Root.AlertCount = count;
			Root.Redeemable = count > 0;
		}

		/// <summary>
		/// An answer with a code is the service's refusal; any other fills result.
		/// </summary>
		private IEnumerator Post<T>(string path, string body, Responder<T> responder, T result) where T : JsonSerializable
		{
			Dictionary<string, string> headers = new Dictionary<string, string>();
			headers["Content-Type"] = "application/json";
			// Supplying post data makes WWW send a POST; the body is the JSON encoded as UTF-8,
			// sent to Url plus a path such as /login.
			WWW www = new WWW(config.Url + path, Encoding.UTF8.GetBytes(body), headers);
			yield return www;

			// Transport failures carry only a message; Code keeps its default.
			if (www.error != null)
			{
				responder.RespondError(new ErrorResult { Message = www.error });
				yield break;
			}

			JsonData data = JsonMapper.ToObject(www.text);
			// An answer with a code key counts as a refusal even though the request went through;
			// its message must then be a string.
			if (data.ContainsKey("code"))
			{
				responder.RespondError(new ErrorResult { Code = (int)data["code"], Message = (string)data["message"] });
				yield break;
			}
			// result is the empty object the caller passed in, filled from the same text.
			result.FromJson(www.text);
			responder.RespondSuccess(result);
		}
	}
}
