using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty scene, with the engine's and Photon's state cleared and Random seeded,
// and loads levels through the host's scene builder.
public abstract class EngineTest
{
	protected static readonly StudioSite site = StudioSite.start();

	protected EngineTest() {
		Engine.reset();
		PhotonNetwork.reset();
		Random.InitState(7);
		Scenes.siteUrl = site.url;
		Application.sceneBuilder = Scenes.build;
	}

	protected static void run(float seconds) {
		for (int i = 0; i < (int)(seconds / Time.deltaTime + 0.5f); i++) Engine.frame();
	}
}
