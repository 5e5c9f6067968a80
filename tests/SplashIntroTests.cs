/*
 * Checks the timed and input-driven transitions out of scene 0 (splash) and scene 1 (intro),
 * including the detour to extras when Manager.returnToExtras is set.
 */
using UnityEngine;
using Xunit;

public class SplashIntroTests : GameTest
{
	[Fact]
	public void SplashLoadsIntroByItselfAndSoonerOnSubmit()
	{
		Load(0);
		Do("wait 2.7");
		Assert.False(GameObject.Find("whitemale"));
		Do("wait 0.2");
		// whitemale appears between 2.7 s and 2.9 s.
		Assert.True(GameObject.Find("whitemale"));
		Do("wait 15");
		Assert.Equal("intro", Scene);

		Load(0);
		// Submit skips ahead, so intro loads within 1.5 s.
		Do("press Submit\nwait 1.5");
		Assert.Equal("intro", Scene);
	}

	[Fact]
	public void FullIntroReleasesFlagAndSignBeforeTheIntro()
	{
		// With fullintro set, the flag is released by 9 s and the sign between 9 s and 16 s, and
		// intro loads between 16 s and 22 s.
		PlayerPrefs.SetInt("fullintro", 1);
		Load(0);
		Do("wait 9");
		Assert.False(Find<Rigidbody>("AmericanFlag").isKinematic);
		Assert.True(Find<Rigidbody>("VALDEROProduction").isKinematic);
		Do("wait 7");
		Assert.False(Find<Rigidbody>("VALDEROProduction").isKinematic);
		Assert.Equal("splash", Scene);
		Do("wait 6");
		Assert.Equal("intro", Scene);
	}

	[Fact]
	public void IntroLoadsTitleAfterThirtySecondsOrOnFire1()
	{
		Load(1);
		Do("wait 29");
		Assert.Equal("intro", Scene);
		Do("wait 2.5");
		Assert.Equal("title", Scene);

		Load(1);
		Do("press Fire1\nwait 1.5");
		Assert.Equal("title", Scene);
	}

	[Fact]
	public void SplashAndIntroReturnToExtrasWhenAsked()
	{
		Load(1);
		Do("wait 0.1");
		Manager.returnToExtras = true;
		Do("press Submit\nwait 1.5");
		Assert.Equal("extras", Scene);
		// Reaching extras clears the flag. On the splash, Fire1 with the flag set also leads to
		// extras.
		Assert.False(Manager.returnToExtras);

		Manager.returnToExtras = true;
		Load(0);
		Do("press Fire1\nwait 1.5");
		Assert.Equal("extras", Scene);
	}
}
