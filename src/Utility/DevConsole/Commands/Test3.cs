/*
 * Registers a console command named Test3 through AutoRegister, which Unity calls at startup; its
 * validation accepts only an empty or null argument list.
 */
using UnityEngine;

namespace Utility.DevConsole.Commands
{
	public class Test3 : DeveloperConsole.Command<Test3>
	{
		[RuntimeInitializeOnLoadMethod]
		static void AutoRegister()
		{
			DeveloperConsole.Register(new Test3());
		}
		public override void Execute(params string[] args)
		{
			
		}
		public override bool ValidateArguments(params string[] args)
		{
			// Any supplied argument makes validation fail.
			return args == null || args.Length == 0;
		}
		public override string Description
		{
			get
			{
				return "Test3";
			}
		}

		public override string Name
		{
			get
			{
				return "Test3";
			}
		}

		public override string ShortDescription
		{
			get
			{
				return "Test3";
			}
		}
	}
}
