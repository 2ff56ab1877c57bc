// What the prefabs of the event modes (workout, super burst, burst challenge, ranking rewards, quiz, hometown) held that the code needs.
using UnityEngine;

public static partial class BootScene
{
	static partial void RegisterEvents()
	{
		// the challenge-number titles: the burst top's of challenges 1-4 and the last (index 4), the challenge top's of counts 1-5
		Resources.RegisterPrefabArray(typeof(Screen_BurstMainTop), "ChallengeTitleGOList", 5);
		Resources.RegisterPrefabArray(typeof(Screen_BurstChallenge_Top), "GoChallengeTitleArray", 5);
	}
}
