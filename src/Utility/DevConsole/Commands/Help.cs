/*
 * Console command that lists all registered commands with their short descriptions or, given one
 * command name, prints that command's help text.
 */
using System;
using System.Linq;
using UnityEngine;

namespace Utility.DevConsole.Commands
{
	public class Help : DeveloperConsole.Command<Help>
	{
		[RuntimeInitializeOnLoadMethod]
		static void AutoRegister()
		{
			DeveloperConsole.Register(new Help());
		}
		public override void Execute(params string[] args)
		{
			if(args == null || args.Length < 1)
			{
				var commands = DeveloperConsole.Commands;
				// Column width is the longest name plus four. With the names "help" and "SetScore"
				// it is 12, so each upper-cased name is padded to 12 characters before its
				// description.
				var nameLength = commands.Max(c => c.Name.Length) + 4;
				Log(string.Join("\n", commands.Select(c => string.Format("{0}{1}", c.Name.ToUpper().PadRight(nameLength), c.ShortDescription)).ToArray()));
				return;
			}
			
			var command = DeveloperConsole.FindCommand(args[0]);

			if(command == null)
			{
				Log("This command is not supported by the help utility.\nType \"help\" for the list of supported commands.");
				return;
			}
			// When the two texts match ignoring case, only one is printed, so the same line does
			// not appear twice.
			if(command.ShortDescription.Equals(command.Description, StringComparison.OrdinalIgnoreCase))
			{
				Log(command.ShortDescription);
			}
			else
			{
				LogFormat("{0}\n{1}", command.ShortDescription, command.Description);
			}
		}
		public override bool ValidateArguments(params string[] args)
		{
			// Accepts zero or one argument.
			return args == null || args.Length < 2;
		}
		public override string Description
		{
			get { return "HELP [command]\r\n\tcommand - displays help information on that command"; }
		}

		public override string Name
		{
			get { return "help"; }
		}

		public override string ShortDescription
		{
			get { return "Provides help information for registered commands"; }
		}
	}
}
