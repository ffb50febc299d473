/*
 * Checks small scene helpers one at a time. Each test either builds only the objects it needs or
 * loads level mw-1 through the base class so that the level's own helpers run. Time is moved on
 * with Engine.Run and Engine.Step. Results are read back from what the engine records, such as
 * AudioSource.OneShots, Debug.Messages, StaticBatchingUtility.LastRoot and the analytics lists
 * that the base constructor clears.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class HelperTests : GameTest
	{
		[Fact]
		public void TheLevelsSceneHelpersDoTheirPartAtStart()
		{
			LoadLevel("mw-1");
			Transform moon = Find<PlanetBillboard>().transform;
			// The billboard must face the origin, so its forward is the reverse of its normalized
			// position. Its up only has to lie close to the camera's up, with a dot product above
			// 0.9.
			Assert.Equal(-moon.position.normalized, moon.forward);
			Assert.True(Vector3.Dot(moon.up, OrbitalCameraController.Instance.transform.up) > 0.9f);

			// Relies on FindObjectsOfType returning renderers in scene order. The first, Rocks,
			// sits under Scenery and is batched, while the waving flag is kept out of the batch.
			Object[] renderers = Object.FindObjectsOfType(typeof(MeshRenderer));
			Assert.Equal("Rocks", renderers[0].name);
			Assert.True(((MeshRenderer)renderers[0]).isPartOfStaticBatch);
			Assert.Equal("Waving Flag", renderers[1].name);
			Assert.False(((MeshRenderer)renderers[1]).isPartOfStaticBatch);
			Assert.Equal("Scenery", StaticBatchingUtility.LastRoot.name);

			// FindObjectsOfTypeAll also sees inactive objects, which is how the disabled copy is
			// still reached.
			DisabledOnStart editorCopy = (DisabledOnStart)Resources.FindObjectsOfTypeAll(typeof(DisabledOnStart))[0];
			Assert.False(editorCopy.gameObject.activeInHierarchy);

			TMinusAnimationEventHandler clock = Find<TMinusAnimationEventHandler>();
			Assert.False(clock.Clock.isPlaying);
			clock.PlayClock();
			Assert.True(clock.Clock.isPlaying);

			AudioSource chime = Find<RandomStartSound>().GetComponent<AudioSource>();
			// Exactly one clip plays at start, its name beginning with "chime-", at volume 1.
			KeyValuePair<AudioClip, float> played = Assert.Single(chime.OneShots);
			Assert.StartsWith("chime-", played.Key.name);
			Assert.Equal(1f, played.Value);
		}

		[Fact]
		public void ThrobberScalesBobsAndRotatesOverTime()
		{
			Throbber throbber = new GameObject("Crystal").AddComponent<Throbber>();
			throbber.MinThrob = 1;
			throbber.MaxThrob = 2;
			throbber.ThrobRate = 1;
			throbber.MinBob = 0;
			throbber.MaxBob = 4;
			throbber.BobRate = 1;
			throbber.RotateRate = new Vector3(0, 90, 0);
			// Worked numbers after one second: scale y is the midpoint 1.5 of MinThrob 1 and
			// MaxThrob 2, plus sin(t) times the half range 0.5. Height is the midpoint 2 of 0 and
			// 4, plus sin(t) times 2. Turning 90 degrees per second about y moves forward from
			// (0,0,1) to (1,0,0).
			Engine.Run(1);
			float t = Time.time;
			Transform transform = throbber.transform;
			Assert.Equal(1.5f + Mathf.Sin(t) * 0.5f, transform.localScale.y, 3);
			// Scale x runs 0.001 ahead of scale y.
			Assert.Equal(transform.localScale.y + 0.001f, transform.localScale.x, 3);
			Assert.Equal(new Vector3(0, 2 + Mathf.Sin(t) * 2, 0), transform.localPosition);
			Assert.Equal(new Vector3(1, 0, 0), transform.forward);
		}

		[Fact]
		public void EqualMinAndMaxLeaveTheTransformAlone()
		{
			GameObject crystal = new GameObject("Crystal");
			crystal.transform.localPosition = new Vector3(3, 4, 5);
			// With every field left at its default, min and max are equal, so neither scale nor
			// position moves from (3,4,5).
			crystal.AddComponent<Throbber>();
			Engine.Run(1);
			Assert.Equal(new Vector3(3, 4, 5), crystal.transform.localPosition);
			Assert.Equal(Vector3.one, crystal.transform.localScale);
		}

		[Fact]
		public void SplineRootHandsItsSettingsToTheController()
		{
			GameObject path = new GameObject("Flight Path");
			// The path starts inactive so the assertion below shows that Apply switched it on.
			path.SetActive(false);
			SplineRoot root = path.AddComponent<SplineRoot>();
			root.Duration = 4;
			root.Tension = 0.8f;
			root.AutoClose = false;
			root.WrapMode = eWrapMode.LOOP;
			HermiteSplineController controller = new GameObject("Camera").AddComponent<HermiteSplineController>();
			root.Apply(controller);
			Assert.True(path.activeInHierarchy);
			Assert.Same(path, controller.SplineRoot);
			Assert.Equal(4, controller.Duration);
			Assert.Equal(0.8f, controller.mSplineInterp.Tension);
			Assert.False(controller.AutoClose);
			Assert.Equal(eWrapMode.LOOP, controller.WrapMode);
		}

		[Fact]
		public void WithoutExcludedLayersEveryChildIsBatched()
		{
			GameObject scenery = new GameObject("Scenery");
			GameObject flag = new GameObject("Flag");
			// Layer 8 shows that, with no excluded layers, even a child on another layer is
			// batched as soon as StaticBatching is added.
			flag.layer = 8;
			flag.transform.parent = scenery.transform;
			flag.AddComponent<MeshRenderer>();
			scenery.AddComponent<StaticBatching>();
			Assert.True(flag.GetComponent<MeshRenderer>().isPartOfStaticBatch);
		}

		[Fact]
		public void RandomStartSoundKeepsToItsProbabilityDelayAndSource()
		{
			GameObject gameObject = new GameObject("Sound");
			gameObject.SetActive(false);
			AudioSource source = gameObject.AddComponent<AudioSource>();
			RandomStartSound sound = gameObject.AddComponent<RandomStartSound>();
			sound.Sounds = new AudioClip[] { new AudioClip("whoosh") };
			// Probability 0 means enabling the object plays nothing.
			sound.Probability = 0;
			gameObject.SetActive(true);
			Assert.Empty(source.OneShots);

			gameObject.SetActive(false);
			sound.Probability = 1;
			sound.MinDelay = 1;
			sound.MaxDelay = 1;
			sound.MinPitch = 1.5f;
			sound.MaxPitch = 1.5f;
			gameObject.SetActive(true);
			// With a delay of exactly 1 second, nothing has played at 0.9 s; after another 0.2 s
			// the one clip has played. Pitch is fixed at 1.5 because min and max pitch match.
			Engine.Run(0.9f);
			Assert.Empty(source.OneShots);
			Engine.Run(0.2f);
			Assert.Equal("whoosh", Assert.Single(source.OneShots).Key.name);
			Assert.Equal(1.5f, source.pitch);

			gameObject.SetActive(false);
			// Invoking the play method directly on a disabled object adds no second shot.
			sound.Invoke("PlayRandomSound", 0);
			Engine.Step();
			Assert.Single(source.OneShots);
		}

		[Fact]
		public void F9WritesTheNextFreeScreenshot()
		{
			string folder = Path.Combine(Path.GetTempPath(), "shots-" + System.Guid.NewGuid());
			Directory.CreateDirectory(folder);
			string before = Directory.GetCurrentDirectory();
			Directory.SetCurrentDirectory(folder);
			try
			{
				// screenshot2.png already exists. The first F9 writes screenshot1, the second
				// skips the taken name and writes screenshot3, and the old file keeps its text.
				File.WriteAllText("screenshot2.png", "taken");
				new GameObject("Camera").AddComponent<TakeScreenshot>();
				Input.PressKey("f9");
				Engine.Step();
				Input.PressKey("f9");
				Engine.Step();
				Engine.Step();
				Assert.True(File.Exists("screenshot1.png"));
				Assert.Equal("taken", File.ReadAllText("screenshot2.png"));
				Assert.True(File.Exists("screenshot3.png"));
				Assert.False(File.Exists("screenshot4.png"));
			}
			finally
			{
				// The working folder is restored before the temporary one is deleted, so later
				// tests don't run inside a removed directory.
				Directory.SetCurrentDirectory(before);
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void ListByTypeLogsTheNamedObjects()
		{
			new AudioClip("chime");
			// The unnamed clip is left out of the log but still uses up its index, which is why
			// the lines read 0 and 2.
			new AudioClip("");
			new AudioClip("boom");
			ResourceUtil.ListByType(typeof(AudioClip));
			Assert.Equal("log: 0. chime\n2. boom\n", Debug.Messages[Debug.Messages.Count - 1]);
		}

		[Fact]
		public void TheSessionSurvivesASceneLoadAndIsMadeOnce()
		{
			AltaLorSession.Init();
			AltaLorSession.Instance.LoggedIn = true;
			Engine.LoadScene("Menu");
			// A second Init after a scene load must not make another session. The flag set before
			// the load shows that the same object lived on.
			AltaLorSession.Init();
			Assert.Single(Object.FindObjectsOfType(typeof(AltaLorSession)));
			Assert.True(AltaLorSession.Instance.LoggedIn);
		}

		[Fact]
		public void EventsReachAnalyticsWithTheirParametersAsCheckpoints()
		{
			Engine.LoadScene("Menu");
			SWInterstitialServed served = new SWInterstitialServed();
			served.Duration = 2;
			served.Tapped = true;
			AnalyticsManager.Instance.LogEvent(served, false);
			SWRedeemEvent redeem = new SWRedeemEvent();
			redeem.ErrorCode = 5;
			AnalyticsManager.Instance.LogEvent(redeem, false);

			Assert.Equal(new string[] { "sw_interstitial_served", "sw_redeem" }, AnalyticsService.Events.ToArray());
			Assert.Equal(new string[] { "sw_interstitial_served", "sw_redeem" }, AnalyticsService.Checkpoints.ToArray());
			// Booleans arrive as "1" or "0" and integers as their text. A field that was never set
			// appears as null.
			Assert.Equal("1", AnalyticsService.Parameters[0]["tapped"]);
			Assert.Equal("0", AnalyticsService.Parameters[0]["website"]);
			Assert.Equal("5", AnalyticsService.Parameters[1]["errorCode"]);
			Assert.Null(AnalyticsService.Parameters[1]["badge"]);
		}

		[Fact]
		public void PetTokenAndStringJsonReadAndWriteTheirDocumentedForms()
		{
			PetJson pet = new PetJson();
			pet.FromJson("{\"status\":true,\"snapUrl\":\"http://pets.example/1.png\"}");
			Assert.True(pet.Status);
			Assert.Equal("http://pets.example/1.png", pet.SnapUrl);

			RewardTokenJson token = new RewardTokenJson();
			token.Token = "t1";
			// A token with no signature writes sig as null rather than leaving the key out.
			Assert.Equal("{\"token\":\"t1\",\"sig\":null}", token.ToJson());

			StringJson text = new StringJson();
			// StringJson keeps the raw text, so whatever it reads it writes back unchanged.
			text.FromJson("[1,2]");
			Assert.Equal("[1,2]", text.ToJson());
		}
	}
}
