/*
 * Drives AnimEvents, WwiseEvent and ReporterGUI on hand-built objects through SendMessage,
 * SetActive, Destroy and RunFrame, and checks their state and the captured logs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SceneComponentTests : EngineTest
{
	[Fact]
	public void ChangeSkinShowsOnlyThatSkin()
	{
		var actor = new GameObject("Actor");
		var skins = new[] { new GameObject("Skin0"), new GameObject("Skin1"), new GameObject("Weapon") };
		foreach (var child in skins)
		{
			child.transform.SetParent(actor.transform);
		}
		actor.AddComponent<AnimEvents>();

		// With index 1, Skin0 goes inactive and Skin1 stays active; Weapon, the third child, stays
		// active too.
		actor.SendMessage("ChangeSkin", 1);
		Assert.Equal(new[] { false, true, true }, Array.ConvertAll(skins, s => s.activeSelf));

		actor.SendMessage("ChangeSkin", 2);
		Assert.Equal(new[] { "change index error" }, errors);
		Assert.Equal(new[] { false, true, true }, Array.ConvertAll(skins, s => s.activeSelf));

		var empty = new GameObject("Empty");
		empty.AddComponent<AnimEvents>();
		empty.SendMessage("ChangeSkin", 0);
		Assert.Equal("skin count is zero", errors[1]);
	}

	[Fact]
	public void WwiseEventPlaysOnEnableAndStopsThatIdOnDisable()
	{
		var sound3D = Sound("Hit", true);
		var sound2D = Sound("Click", false);
		Assert.Equal("emitter", sound3D.transform.GetChild(0).gameObject.name);
		Assert.Equal(0, sound2D.transform.childCount);
		// Ids count on in WwiseManager's static instance across tests, so the last is read from
		// the log; Hit played first, so if Click got 4, Hit got 3.
		uint id = uint.Parse(logs[^1].Split(' ')[^1]);
		Assert.Equal($"WwiseManager PlayAudioEx Click on 2D, playing id {id}", logs[^1]);
		Assert.Equal($"WwiseManager PlayAudioEx Hit on emitter, playing id {id - 1}", logs[^2]);

		// Deactivating first sends OnDisable, which stops each id; Destroy on an inactive object
		// then sends only OnDestroy.
		sound3D.SetActive(false);
		sound2D.SetActive(false);
		UnityEngine.Object.Destroy(sound3D);
		UnityEngine.Object.Destroy(sound2D);

		Assert.Equal(new[] { $"WwiseManager StopPlayingID {id - 1}", $"WwiseManager StopPlayingID {id}", "WwiseManager Recovery emitter", "WwiseManager Recovery no emitter" }, logs[^4..]);
		Assert.Empty(errors);
	}

	[Fact]
	public void ReporterGUIDrawsTheReporterOnEachGUIPass()
	{
		var stdout = Console.Out;
		var output = new StringWriter();
		// Reporter writes its bar to Console.Out; Debug.LogError writes to Console.Error, so the
		// error is counted but not captured here.
		Console.SetOut(output);
		var reporter = new GameObject("Reporter");
		reporter.AddComponent<Reporter>();
		reporter.AddComponent<ReporterGUI>();
		Debug.LogError("broken");

		Player.RunFrame();
		Console.SetOut(stdout);

		Assert.Contains("Reporter: 0 logs, 1 errors", output.ToString());
	}

	private static GameObject Sound(string eventName, bool is3DAudio)
	{
		var sound = new GameObject(eventName);
		// Inactive while the fields are set, so Awake and OnEnable run only at SetActive(true),
		// with eventName and is3DAudio in place.
		sound.SetActive(false);
		var wwiseEvent = sound.AddComponent<WwiseEvent>();
		wwiseEvent.eventName = eventName;
		wwiseEvent.is3DAudio = is3DAudio;
		sound.SetActive(true);
		return sound;
	}
}
