using System.Collections;
using LitJson;
using UnityEngine;

/// <summary>
/// Reads the config JSON at Url once and hands the same answer to every caller until a reload.
/// </summary>
public class ConfigManager : Singleton<ConfigManager>
{
	public string Url;

	private Responder<Config> request;

	public Responder<Config> Load(bool reload)
	{
		if (request == null || reload)
		{
			request = new Responder<Config>();
			StartCoroutine(Fetch(request));
		}
		return request;
	}

	private IEnumerator Fetch(Responder<Config> responder)
	{
		WWW www = new WWW(Url);
		yield return www;

		if (www.error != null)
		{
			responder.RespondError(new ErrorResult { Message = www.error });
			yield break;
		}

		Config config = new Config();
		try
		{
			config.FromJson(www.text);
		}
		catch (JsonException e)
		{
			responder.RespondError(new ErrorResult { Message = e.Message });
			yield break;
		}
		responder.RespondSuccess(config);
	}
}
