/*
 * Console command that stores one integer argument in PlayerPrefs under "totalstars", overwriting
 * any earlier value.
 */
using UnityEngine;

namespace Utility.DevConsole.Commands
{
	public class SetStars : DeveloperConsole.Command<SetStars>
	{
		[RuntimeInitializeOnLoadMethod]
		static void AutoRegister()
		{
			DeveloperConsole.Register(new SetStars());
		}
		public override void Execute(params string[] args)
		{
			// int.Parse throws on non-numeric or missing input, so Execute needs an argument list
			// that passes ValidateArguments.
			int value = int.Parse(args[0]);
			
			PlayerPrefs.SetInt("totalstars", value);
			
			Console.AddLine(Color.green, "DONE! JUST PLEASE RESET GAME RIGHT NOW, OR UPDATE VIEW.");
		}
		public override bool ValidateArguments(params string[] args)
		{
			int a;
			// Exactly one argument that parses as int.
			return args != null && args.Length == 1 && int.TryParse(args[0],out a);
		}
		public override string Description
		{
			get
			{
				return "SetStars [value]";
			}
		}

		public override string Name
		{
			get
			{
				return "SetStars";
			}
		}

		public override string ShortDescription
		{
			get
			{
				return "SetStars [value]";
			}
		}
	}
}
