using System;

namespace Example
{
	/// <summary>
	/// Plays the game in the console: one frame (1/60 s) per line typed on standard input.
	/// Options: --seed N for Random (1 by default), --unlock-all to set
	/// RASettings.UnlockEveryChallenge, --log-hits RASettings.LogHurtHitBoxes and --log-ai
	/// RASettings.LogAi, as a tester in the editor would; --hide-hud sets RASettings.HideHudOnStart;
	/// --scene NAME opens that scene instead of the menu, as the editor plays the scene open in it.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			int seed = 1;
			bool unlockAll = false, logHits = false, logAi = false, hideHud = false;
			string scene = "Menu";
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
				else if (args[i] == "--unlock-all") unlockAll = true;
				else if (args[i] == "--log-hits") logHits = true;
				else if (args[i] == "--log-ai") logAi = true;
				else if (args[i] == "--hide-hud") hideHud = true;
				else if (args[i] == "--scene" && i + 1 < args.Length) scene = args[++i];
			}
			Host.Start(seed, unlockAll, logHits, logAi, scene);
			RASettings.HideHudOnStart = hideHud;
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				if (!line.TrimStart().StartsWith("#")) Host.Line(line);
			}
			Host.PrintScreen();
			return 0;
		}
	}
}
