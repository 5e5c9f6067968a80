// Part of the stand-in for the Unity player: the level scenes (level1 to level5 share one layout).
using UnityEngine;
using static Kit;

static class LevelScene
{
	public static void Build() { }
}
