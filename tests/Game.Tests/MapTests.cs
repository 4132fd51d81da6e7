using UnityEngine;
using Xunit;

public class MapTests
{
	/// <summary>Each of the 75 maps loads its spider, fly and stars, zooms in and plays with the spider in view.</summary>
	[Fact]
	public void EveryMapLoadsAndZoomsInToTheSpider()
	{
		GameHost host = TestHost.New();
		for (int room = 1; room <= 3; room++)
			for (int level = 1; level <= 25; level++)
			{
				Global.lastLevelsId = room;
				Global.lastLevelId = level;
				host.Load(ScenesList.GameScene);
				if (room == 1 && level == 1) host.Tap(160, 240);
				host.Wait(2);
				GameManagerScript gm = TestHost.Find<GameManagerScript>();
				string map = room + "/" + level;
				int stars = 0;
				for (int i = 0; i < gm.commonObjects.count; i++)
					if (gm.commonObjects.GetObject(i) is StarScript) stars++;
				Assert.True(gm.spider && gm.fly, map);
				Assert.True(stars == (level > 20 ? 5 : 3), map);
				// Play runs only on a loaded level and falls back to WaitForRestart outside the dead area.
				Assert.True(gm.gameState == GameState.Play, map);
				Vector4 view = gm.GetCameraEdge();
				Vector3 p = gm.spider.thisTransform.position;
				Assert.True(p.x > view.x && p.x < view.y && p.y < view.z && p.y > view.w, map);
			}
	}
}
