using UnityEngine;

// The fairies minigame: three fairies with ideas over their heads; take the bad and sleepy ones before time runs out.
public static partial class Scenes
{
	[Scene("FairiesMinigame")]
	static void FairiesMinigame()
	{
		Build.Fixtures();
		Build.Sprite("Background", null, new Vector3(0, 0, 1), 19.2f, 10.8f);

		// Below the origin, where the shared balloon icon's collider waits while hidden.
		var ideas = new FairiesIdeas[3];
		for (int i = 0; i < ideas.Length; i++)
		{
			var fairy = Build.Sprite("Fairy" + (i + 1), null, new Vector3(-5f + 5f * i, -1.5f, 0), 2f, 2f, typeof(Animator), typeof(BoxCollider2D));
			Build.Sprite("Cursor", fairy.transform, new Vector3(0, -1.4f, 0), 1f, 0.5f);
			ideas[i] = Build.Set(fairy.AddComponent<FairiesIdeas>(), new { Sound = new AudioClip("fairy_idea") });
			Build.Set(fairy.AddComponent<MovingFairies>(), new { Delay = 0.5f * i });
		}

		var controller = Build.Obj("GameController");
		Build.Table(controller, "FairiesMinigame");
		Build.Set(controller.AddComponent<TutorialController>(), new { Texts = new[] { "Tutorial1", "Tutorial2", "Tutorial3" } });
		Build.Set(controller.AddComponent<FairiesGameController>(), new
		{
			Sound = new SoundEffect { Clip = new AudioClip("fairy_select") },
			GameTimeLength = 30f,
			Ideas = ideas,
		});
	}
}
