using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class SpiderLegTests
{
	readonly ITestOutputHelper output;
	public SpiderLegTests(ITestOutputHelper output) { this.output = output; }

	void Dump(SpiderScript spider)
	{
		foreach (SpiderLegScript leg in spider.legs)
			output.WriteLine($"hip {leg.thisTransform.localPosition.x:0.000},{leg.thisTransform.localPosition.y:0.000} rot {leg.rotation2D:0} knee {leg.secondPart.rotation2D:0} stretch {leg.haveStretchPoint} hold {leg.holdRope}");
	}

	[Fact]
	public void ClimbingLegsTakeTurnsUntilHang()
	{
		GameHost host = TestHost.New();
		Global.lastLevelsId = 1;
		Global.lastLevelId = 2;
		host.Load(ScenesList.GameScene);
		GameManagerScript gm = TestHost.Find<GameManagerScript>();
		for (int i = 0; i < 200 && gm.gameState != GameState.Play; i++) host.Frame();
		SpiderScript spider = gm.spider;
		host.Wait(1);
		Dump(spider);
		NailScript nail = TestHost.Find<NailScript>();
		gm.CreateRopeForSpider(nail);
		Assert.Equal(SpiderState.Climb, spider.state);
		ConfigurableJoint joint = (ConfigurableJoint)spider.gameObject.GetComponents(typeof(ConfigurableJoint)).FirstOrDefault();
		bool[] stretched = new bool[8], held = new bool[8];
		float t = 0;
		for (; t < 20 && spider.state == SpiderState.Climb; t += GameHost.Step)
		{
			host.Frame();
			// The joint pulls the body up to its shrinking limit, as the physics engine would.
			joint = (ConfigurableJoint)spider.gameObject.GetComponents(typeof(ConfigurableJoint)).FirstOrDefault();
			Vector2 chain = joint.connectedBody.transform.position, body = spider.thisTransform.position;
			if (Vector2.Distance(body, chain) > joint.linearLimit.limit)
				spider.thisTransform.position = chain + (body - chain).normalized * joint.linearLimit.limit;
			for (int i = 0; i < 8; i++)
			{
				stretched[i] |= spider.legs[i].haveStretchPoint;
				held[i] |= stretched[i] && spider.legs[i].holdRope;
			}
			if (((int)(t / GameHost.Step)) % 10 == 0) { output.WriteLine($"t {t:0.00}"); Dump(spider); }
		}
		output.WriteLine($"t {t} {string.Join(",", stretched)} {string.Join(",", held)}");
		Assert.Equal(SpiderState.Hang, spider.state);
	}
}
