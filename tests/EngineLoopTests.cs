/*
 * Runs the DeleteTime and toTitle scripts through the stub frame loop: the timed object survives
 * 29 steps and is gone by step 32, and toTitle asks for Title between steps 58 and 60.
 */
using UnityEngine;
using Xunit;

public class EngineLoopTests
{
	[Fact]
	public void FirstCommitScriptsRunThroughTheFrameLoop()
	{
		Engine.Reset();
		string loaded = null;
		Engine.SceneLoader = (name, additive) => { loaded = name; };

		GameObject timed = new GameObject("Timed");
		timed.AddComponent<DeleteTime>().time = 0.5f;
		GameObject back = new GameObject("Back");
		back.AddComponent<toTitle>();

		Engine.Step(29);
		Assert.True(timed != null);
		Engine.Step(3);
		Assert.True(timed == null);

		Engine.Step(26);
		Assert.Null(loaded);
		Engine.Step(2);
		Assert.Equal("Title", loaded);
	}
}
