using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ZzScratch6Tests
{
	readonly ITestOutputHelper o; public ZzScratch6Tests(ITestOutputHelper o){this.o=o;}
	[Fact]
	public void Gen()
	{
		GameHost host = TestHost.New();
		Global.lastLevelsId = 1; Global.lastLevelId = 9;
		host.Load(ScenesList.GameScene);
		var gm = TestHost.Find<GameManagerScript>();
		host.Wait(3);
		o.WriteLine(host.Screen());
		for (int k = 0; k < 12; k++) {
			host.Wait(1);
			string s = "";
			for (int i = 0; i < gm.additionalObjects.count; i++) { var b = gm.additionalObjects.GetObject(i) as SceneObjectScript; s += b.GetType().Name + "@" + b.thisTransform.position.y.ToString("0.0") + " "; }
			o.WriteLine(k + " top=" + gm.worldLevelEdge.z + " " + s);
		}
		// spawned bubble takes the spider, then reset
		BubbleScript bb = null;
		for (int i = 0; i < gm.additionalObjects.count; i++) if (gm.additionalObjects.GetObject(i) is BubbleScript x) bb = x;
		gm.spider.SetWorldPosition2D(bb.thisTransform.position);
		host.Frame(); host.Frame();
		o.WriteLine("inBubble " + gm.spider.inBubble);
		gm.ResetCurrentLevel();
		host.Wait(3);
		o.WriteLine("after reset inBubble " + gm.spider.inBubble + " " + gm.gameState + " count " + gm.additionalObjects.count);
		Global.lastLevelId = 16; host.Load(ScenesList.GameScene); host.Wait(3); o.WriteLine(host.Screen());
		Global.lastLevelId = 7; host.Load(ScenesList.GameScene); host.Wait(3); o.WriteLine(host.Screen());
	}
}
