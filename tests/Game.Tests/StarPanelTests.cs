using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class StarPanelTests
{
	readonly ITestOutputHelper output;
	public StarPanelTests(ITestOutputHelper output) { this.output = output; }

	[Fact]
	public void Explore()
	{
		GameHost host = TestHost.New();
		Global.lastLevelsId = 1;
		Global.lastLevelId = 2;
		host.Load(ScenesList.GameScene);
		GameManagerScript gm = TestHost.Find<GameManagerScript>();
		for (int i = 0; i < 300 && gm.gameState != GameState.Play; i++) host.Frame();
		output.WriteLine(gm.gameState.ToString());
		output.WriteLine(host.Screen());
		foreach (StarScript s in Object.FindObjectsOfType(typeof(StarScript)))
		{
			gm.spider.SetWorldPosition2D(s.thisTransform.position);
			host.Frame();
			output.WriteLine("-- star");
			output.WriteLine(host.Screen());
			break;
		}
		host.Back();
		host.Back();
		output.WriteLine("-- resumed");
		output.WriteLine(host.Screen());
		gm.spider.SetWorldPosition2D(gm.fly.thisTransform.position);
		for (int i = 0; i < 500 && gm.gameState != GameState.Result; i++) host.Frame();
		for (int k = 0; k < 30; k++)
		{
			output.WriteLine("-- t " + k * 0.25f);
			output.WriteLine(host.Screen());
			host.Wait(0.25f);
		}
	}
}
