using DefineEnum;
using UnityEngine;
using Xunit;

public class GlobalWorkTests : Scene
{
	[Fact]
	public void AwakeSetsUpTheGameOnce()
	{
		var gw = new GameObject("GlobalWork").AddComponent<GlobalWork>();

		Assert.True(gw.isInit1st);
		Assert.Equal(LANGUAGE.ENGLISH, gw.language);
		Assert.Equal(44, gw.siMission.Length);
	}
}
