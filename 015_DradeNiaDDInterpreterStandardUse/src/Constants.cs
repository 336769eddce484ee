/*
 * Holds command names and setting keys, plus helpers that read two row settings from a non-generic
 * dictionary. Each helper throws on a null dictionary and returns false or 0 when the key is
 * missing or its value does not parse.
 */
using System;
using System.Collections.Generic;

using System.Collections;

namespace DradeNia.DDInterpreter.StandardUserInterfaces
{
	internal class Constants
	{
		/// <summary>
		/// The private constructor stops instances being created, so the class only groups nested
		/// constants.
		/// </summary>
		private Constants()
		{
		}

		internal class Commands
		{
			private Commands()
			{
			}

			internal const string ShowSponsor = "ShowSponsor";
		}

		internal class TreeListRow
		{
			private TreeListRow()
			{
			}

			public const string ForceTextEditorForReadonlyVariables = "TreeListRow.ForceTextEditorForReadonlyVariables";
			public const string CommandsRepresentationMode = "TreeListRow.CommandsRepresentationMode";


			public static Boolean ReadForceTextEditorForReadonlyVariables(IDictionary additionalSettings)
			{
				if (additionalSettings == null)
				{
					throw new ArgumentNullException("additionalSettings");
				}

				Boolean result = false;
				if (additionalSettings.Contains(ForceTextEditorForReadonlyVariables))
				{
					Boolean buffer;
					// A non-string value becomes null through the as cast, so TryParse fails and
					// the result is false; "True" gives true, "yes" gives false.
					result = Boolean.TryParse(additionalSettings[ForceTextEditorForReadonlyVariables] as String, out buffer) ? buffer : false;
				}

				return result;
			}

			public static UInt32 ReadCommandsRepresentationMode(IDictionary additionalSettings)
			{
				if (additionalSettings == null)
				{
					throw new ArgumentNullException("additionalSettings");
				}

				UInt32 result = 0;

				if (additionalSettings.Contains(CommandsRepresentationMode))
				{
					UInt32 buffer;
					// "2" gives 2, while "-1", "abc" or a value above UInt32.MaxValue gives 0,
					// because UInt32.TryParse fails on them.
					result = UInt32.TryParse(additionalSettings[CommandsRepresentationMode] as String, out buffer) ? buffer : 0;
				}

				return result;
			}
		}
	}
}
