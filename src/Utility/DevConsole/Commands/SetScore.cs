/*
 * Console command that writes an integer into PlayerPrefs under "hi_lvl_" plus a map id, taking
 * both numbers as arguments.
 */
using UnityEngine;

namespace Utility.DevConsole.Commands
{
	public class SetScore : DeveloperConsole.Command<SetScore>
	{
		[RuntimeInitializeOnLoadMethod]
		static void AutoRegister()
		{
			DeveloperConsole.Register(new SetScore());
		}
		public override void Execute(params string[] args)
		{
			// "SetScore 2 500" stores 500 under "hi_lvl_2". Execute indexes and parses without
			// checks, so it needs two arguments with an integer second.
			string s = "hi_lvl_" + args[0];
			int value = int.Parse(args[1]);
			
			PlayerPrefs.SetInt(s, value);
			
			Console.AddLine(Color.green, "DONE! JUST PLEASE RESET GAME RIGHT NOW, OR UPDATE VIEW.");
		}
		public override bool ValidateArguments(params string[] args)
		{
			int a,b;
			// Both arguments must parse as int.
			return args != null && args.Length == 2 && int.TryParse(args[0],out a) && int.TryParse(args[1],out b);
		}
		public override string Description
		{
			get
			{
				return "SetScore [mapID 0-lvl1, 1-lvl2..n] [value]";
			}
		}

		public override string Name
		{
			get
			{
				return "SetScore";
			}
		}

		public override string ShortDescription
		{
			get
			{
				return "SetScore [mapID 0-lvl1, 1-lvl2..] [value]";
			}
		}
	}
}
