/*
 * Registers a console command named Test2 through AutoRegister, which Unity calls at startup; its
 * validation takes a single integer argument.
 */
using UnityEngine;

namespace Utility.DevConsole.Commands
{
	public class Test2 : DeveloperConsole.Command<Test2>
	{
		[RuntimeInitializeOnLoadMethod]
		static void AutoRegister()
		{
			DeveloperConsole.Register(new Test2());
		}
		public override void Execute(params string[] args)
		{
			
		}
		public override bool ValidateArguments(params string[] args)
		{
			int a;
			// "Test2 7" passes, while "Test2 x" or "Test2 7 8" fail.
			return args != null && args.Length == 1 && int.TryParse(args[0],out a);
		}
		public override string Description
		{
			get
			{
				return "Test2";
			}
		}

		public override string Name
		{
			get
			{
				return "Test2";
			}
		}

		public override string ShortDescription
		{
			get
			{
				return "Test2";
			}
		}
	}
}
