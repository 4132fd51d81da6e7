using System.Linq;
using UnityEngine;
using Xunit;

public class SpiderLegTests
{
	[Fact]
	public void LegsTakeTurnsUpTheRopeToHangAndGoBackOnTheBodyAfterShockAndReset()
	{
		GameHost host = TestHost.New();
		GameManagerScript gm = host.Play(1, 2);
		SpiderScript spider = gm.spider;
		host.Wait(1);
		gm.CreateRopeForSpider(TestHost.Find<NailScript>());
		Assert.Equal(SpiderState.Climb, spider.state);
		bool[] stretching = new bool[8];
		int[] steps = new int[8];
		for (float t = 0; t < 20 && spider.state == SpiderState.Climb; t += GameHost.Step)
		{
			host.Frame();
			// The joint pulls the body up to its shrinking limit, as the physics engine would.
			ConfigurableJoint joint = (ConfigurableJoint)spider.gameObject.GetComponents(typeof(ConfigurableJoint)).FirstOrDefault();
			Vector2 chain = joint.connectedBody.transform.position, body = spider.thisTransform.position;
			if (Vector2.Distance(body, chain) > joint.linearLimit.limit)
				spider.thisTransform.position = chain + (body - chain).normalized * joint.linearLimit.limit;
			for (int i = 0; i < 8; i++)
			{
				if (stretching[i] && spider.legs[i].holdRope) steps[i]++;
				stretching[i] = spider.legs[i].haveStretchPoint;
			}
		}
		Assert.Equal(SpiderState.Hang, spider.state);
		// Every leg of the side facing the rope has reached up the rope and held it, again and again.
		Assert.True(steps.Take(4).All(n => n >= 2) || steps.Skip(4).All(n => n >= 2));

		gm.ElectricShockSpider();
		host.Wait(1.5f);
		gm.ResetCurrentLevel();
		foreach (SpiderLegScript leg in spider.legs)
		{
			Assert.True(Vector2.Distance(leg.thisTransform.localPosition, Screen2D.OriginScreenToWorld(leg.originLocalPosition)) < 0.001f);
			Assert.Equal(GFunc.Vector2ToAngle(leg.originLocalPosition), leg.rotation2D, 3);
		}
	}
}
