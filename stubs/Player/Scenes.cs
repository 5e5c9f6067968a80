// Part of the stand-in for the Unity player: the build's scene list, and the splash and intro scenes
// with the objects and serialized values their scripts look up.
using UnityEngine;
using static Kit;

static class Scenes
{
	public static readonly string[] Names = { "splash", "intro", "title", "extras", "level1", "level2", "level3", "level4", "level5" };

	public static void Register()
	{
		Engine.AddScene("splash", Splash);
		Engine.AddScene("intro", Intro);
		Engine.AddScene("title", TitleScenes.Title);
		Engine.AddScene("extras", TitleScenes.Extras);
		for (int i = 1; i <= 5; i++) Engine.AddScene("level" + i, LevelScene.Build);
	}

	static void Splash()
	{
		GameObject gmPrefab = GameManagerPrefab();
		GameObject manager = At("SplashManager", typeof(SplashManager), typeof(AudioSource), typeof(Fade));
		Set(manager.GetComponent<SplashManager>(), "gameManagerPrefab", gmPrefab);
		manager.GetComponent<AudioSource>().clip = Clip("splashMusic");
		manager.GetComponent<AudioSource>().Play();

		At("VALDEROProduction", typeof(Rigidbody), typeof(AudioSource)).transform.position = V(0f, 3f, -5f);
		At("AmericanFlag", typeof(Rigidbody)).transform.position = V(0f, 4f, -4f);
		foreach (string body in new[] { "VALDEROProduction", "AmericanFlag" })
		{
			Rigidbody rb = At(body).GetComponent<Rigidbody>();
			rb.isKinematic = true;
			rb.useGravity = false;
		}

		GameObject van = At("ElbeVelVan", typeof(ElbeVelVan));
		van.transform.position = V(-12f, 0.59f, -7.127402f);
		Set(van.GetComponent<ElbeVelVan>(), "jalvanexMats", Materials("jalvanex", 3));
		for (int i = 1; i <= 4; i++) At("ElbeVelVan/car02_wheel0" + i);
		At("ElbeVelVan/JALVANEX", typeof(MeshRenderer));
		At("ElbeVelVan/JALVANEX/RedLight");

		At("whitemale", typeof(WhiteMale)).transform.position = V(0f, 1f, 2f);
	}

	static void Intro()
	{
		GameObject manager = At("IntroManager", typeof(IntroManager), typeof(Fade));
		Set(manager.GetComponent<IntroManager>(), "gameManagerPrefab", GameManagerPrefab());

		Transform[] slides = new Transform[3];
		for (int i = 0; i < slides.Length; i++)
		{
			slides[i] = UI("Canvas/IntroBG/Slide" + i, typeof(UnityEngine.UI.Image)).transform;
			slides[i].localPosition = V(10f, 0f, 0f);
		}
		Set(UI("Canvas/IntroBG", typeof(IntroBG)).GetComponent<IntroBG>(), "BGImages", slides);
		At("ScrollText", typeof(ScrollIntro)).transform.position = V(0f, -1f, 0f);
	}
}
