/*
 * Playing a scene with no builder logs it and loads empty.
 */
using Xunit;

public class HostTests : Harness
{
	[Fact]
	public void AnUnknownSceneLoadsEmpty()
	{
		Play("Nowhere", "wait 1");
		Assert.Contains("[scene] Nowhere has no builder: an empty scene", Output);
	}
}
