/*
 * Console command "clear" that empties the console window; Unity calls AutoRegister at startup, so
 * it registers without any scene setup.
 */
using UnityEngine;

namespace Utility.DevConsole.Commands
{
	public class Clear : DeveloperConsole.Command<Clear>
	{
		[RuntimeInitializeOnLoadMethod]
		static void AutoRegister()
		{
			DeveloperConsole.Register(new Clear());
		}
		public override void Execute(params string[] args)
		{
			// Skips the clear when Console tests false.
			if(Console)
			{
				Console.Clear();
			}
		}
		public override bool ValidateArguments(params string[] args)
		{
			// Any argument list passes and is ignored.
			return true;
		}
		public override string Description
		{
			get
			{
				return "Clears the console window";
			}
		}

		public override string Name
		{
			get
			{
				return "clear";
			}
		}

		public override string ShortDescription
		{
			get
			{
				return "Clears the console window";
			}
		}
	}
}
