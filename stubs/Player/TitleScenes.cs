// Part of the stand-in for the Unity player: the title and extras scenes.
using UnityEngine;
using static Kit;

static class TitleScenes
{
	public static void Title() { }

	public static void Extras() { }
}
