/*
 * Registers a console command named Test1 whose validation accepts exactly one argument of any
 * form; Unity calls AutoRegister at startup to add it.
 */
using UnityEngine;

namespace Utility.DevConsole.Commands
{
	public class Test1 : DeveloperConsole.Command<Test1>
	{
		[RuntimeInitializeOnLoadMethod]
		static void AutoRegister()
		{
			DeveloperConsole.Register(new Test1());
		}
		public override void Execute(params string[] args)
		{
			
		}
		public override bool ValidateArguments(params string[] args)
		{
			// A null array or any count other than one is rejected.
			return args != null && args.Length == 1;
		}
		public override string Description
		{
			get
			{
				return "Test1 [id]";
			}
		}

		public override string Name
		{
			get
			{
				return "Test1";
			}
		}

		public override string ShortDescription
		{
			get
			{
				return "Test1";
			}
		}
	}
}
