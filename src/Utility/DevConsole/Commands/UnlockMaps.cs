/*
 * Console command that sets the "hi_lvl_" PlayerPrefs entries for map ids 0 through 99 to
 * int.MaxValue, then prints a green notice.
 */
using UnityEngine;

namespace Utility.DevConsole.Commands
{
	public class UnlockMaps : DeveloperConsole.Command<UnlockMaps>
	{
		[RuntimeInitializeOnLoadMethod]
		static void AutoRegister()
		{
			DeveloperConsole.Register(new UnlockMaps());
		}
		public override void Execute(params string[] args)
		{

			// Writes one hundred keys, "hi_lvl_0" to "hi_lvl_99"; ids of 100 or more stay
			// unchanged.
			for (int i=0;i<100;i++) {
				string s = "hi_lvl_"+i;
				PlayerPrefs.SetInt (s, int.MaxValue);
			}
			
			Console.AddLine(Color.green, "DONE! JUST PLEASE RESET GAME RIGHT NOW.");
		}
		public override bool ValidateArguments(params string[] args)
		{
			// Takes no arguments.
			return args == null || args.Length == 0;
		}
		public override string Description
		{
			get
			{
				return "UnlockMaps";
			}
		}

		public override string Name
		{
			get
			{
				return "UnlockMaps";
			}
		}

		public override string ShortDescription
		{
			get
			{
				return "UnlockMaps";
			}
		}
	}
}
