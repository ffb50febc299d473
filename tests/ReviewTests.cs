/*
 * Checks that the menu's review prompt and AltaLor settings follow the JSON config at
 * Scenes.ConfigUrl, observing prompts through EtceteraAndroid.Calls and private config fields
 * through reflection.
 */
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ReviewTests : GameTest
	{
		/// <summary>
		/// A GUID in the name keeps each test's file apart, and the path is returned so a test can
		/// rewrite the file.
		/// </summary>
		private static string WriteConfig(string json)
		{
			string path = Path.Combine(Path.GetTempPath(), "config-" + System.Guid.NewGuid() + ".json");
			File.WriteAllText(path, json);
			Scenes.ConfigUrl = "file://" + path;
			return path;
		}

		private static AltaLorConfig AltaLorConfig()
		{
			object model = Object.FindObjectOfType(typeof(Valtatro.Golf.GUI.AltaLor.AltaLorViewModel));
			return (AltaLorConfig)model.GetType().GetField("config", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(model);
		}

		[Fact]
		public void TheConfigsReviewSectionAsksForAReview()
		{
			// With no file written, the scene's default config gives 5 launches, 48 hours and the
			// stock texts.
			LoadMenu();
			Assert.Equal(new string[] { "askForReview(5, 0, 48, Enjoying the game?, Please take a moment to rate it.)" }, EtceteraAndroid.Calls.ToArray());
		}

		[Fact]
		public void ALaunchCountOfZeroAsksNothing()
		{
			// A launch count of 0 suppresses the prompt.
			WriteConfig("{\"review\":{\"LaunchCount\":0,\"HoursBetweenPrompts\":1,\"Title\":\"t\",\"Message\":\"m\",\"ITunesAppId\":\"\"}}");
			LoadMenu();
			Assert.Empty(EtceteraAndroid.Calls);
		}

		[Fact]
		public void AConfigThatCannotBeReadLeavesItsMessage()
		{
			// An unreadable file produces no prompt, and the review config keeps an error naming
			// the file.
			Scenes.ConfigUrl = "file:///nonexistent/config.json";
			LoadMenu();
			Assert.Empty(EtceteraAndroid.Calls);
			object config = typeof(ReviewManager).GetField("config", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ReviewManager.Instance);
			Assert.Contains("config.json", ((ReviewConfig)config).Error);
		}

		[Fact]
		public void FractionalHoursAreCutAtThePromptAndTheLaterSectionsStillLoad()
		{
			// 1.5 hours is passed as 1, and the altalor section that follows review is still read.
			WriteConfig("{\"review\":{\"LaunchCount\":3,\"HoursBetweenPrompts\":1.5,\"Title\":\"t\",\"Message\":\"m\",\"ITunesAppId\":\"\"},\"altalor\":{\"Url\":\"http://127.0.0.1:9/api\"}}");
			LoadMenu();
			Assert.Equal(new string[] { "askForReview(3, 0, 1, t, m)" }, EtceteraAndroid.Calls.ToArray());
			Assert.Equal("http://127.0.0.1:9/api", AltaLorConfig().Url);
		}

		[Fact]
		public void KeysLeftOutOfTheConfigKeepTheirDefaults()
		{
			// Missing hours become 0 and the missing message empty; an empty altalor object counts
			// as loaded with the default Url.
			WriteConfig("{\"review\":{\"LaunchCount\":3,\"Title\":\"t\"},\"altalor\":{}}");
			LoadMenu();
			Assert.Equal(new string[] { "askForReview(3, 0, 0, t, )" }, EtceteraAndroid.Calls.ToArray());
			Assert.True(AltaLorConfig().Loaded);
			Assert.Equal(new AltaLorConfig().Url, AltaLorConfig().Url);
		}

		[Fact]
		public void TheConfigIsKeptUntilAReload()
		{
			string path = WriteConfig("{\"review\":{\"LaunchCount\":3,\"HoursBetweenPrompts\":2,\"Title\":\"t\",\"Message\":\"m\",\"ITunesAppId\":\"\"}}");
			LoadMenu();
			// Load(false) returns the cached responder, while Load(true) rereads the file, and the
			// run waits, bounded by 10, until its Success handler fills in the new count.
			Responder<Config> first = ConfigManager.Instance.Load(false);
			Assert.Same(first, ConfigManager.Instance.Load(false));

			File.WriteAllText(path, "{\"review\":{\"LaunchCount\":9,\"HoursBetweenPrompts\":2,\"Title\":\"t\",\"Message\":\"m\",\"ITunesAppId\":\"\"}}");
			Responder<Config> reloaded = ConfigManager.Instance.Load(true);
			Assert.NotSame(first, reloaded);
			ReviewConfig review = new ReviewConfig();
			reloaded.Success += delegate(Config config) { config.Load("review", review); };
			Engine.RunUntil(delegate { return review.LaunchCount != 0; }, 10);
			Assert.Equal(9, review.LaunchCount);
		}
	}
}
