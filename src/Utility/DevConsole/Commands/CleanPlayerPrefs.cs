/*
 * Console command that wipes every PlayerPrefs key when run with no arguments, then prints a green
 * notice; Unity calls AutoRegister at startup to add it to DeveloperConsole.
 */
using System;
using UnityEngine;

namespace Utility.DevConsole.Commands
{
	public class CleanPlayerPrefs : DeveloperConsole.Command<CleanPlayerPrefs>
	{
		[RuntimeInitializeOnLoadMethod]
		static void AutoRegister()
		{
			DeveloperConsole.Register(new CleanPlayerPrefs());
		}
		public override void Execute(params string[] args)
		{
			// DeleteAll clears every stored key, not only the keys that this game's console
			// commands write.
			PlayerPrefs.DeleteAll();
			Console.AddLine(Color.green, "DONE! JUST PLEASE RESET GAME RIGHT NOW.");
		}
		public override bool ValidateArguments(params string[] args)
		{
			return args == null || args.Length == 0;
		}

		public override string Description
		{
			get
			{
				return "CleanPlayerPrefs";
			}
		}

		public override string Name
		{
			get
			{
				return "CleanPlayerPrefs";
			}
		}

		public override string ShortDescription
		{
			get
			{
				return "CleanPlayerPrefs";
			}
		}
	}
}
