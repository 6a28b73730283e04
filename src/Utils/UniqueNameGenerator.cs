/*
 * Returns desiredName unless it already exists, ignoring case; otherwise it appends a
 * parenthesized number one above the highest found.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace Core.Framework.Extension.Utils
{
	public static class UniqueNameGenerator
	{
		public static string Generate(string[] existingNameList, string desiredName)
		{
			if (!existingNameList.Contains(desiredName, StringComparer.OrdinalIgnoreCase))
			{
				return desiredName;
			}

			// To escape any escape sequences used in the desired name because '(' and ')' symbols are used to format unique name suffixes.
			var escapedDesiredName = GetEscapeRegexpString(desiredName);

			// Not anchored, so a suffixed name anywhere inside an existing name matches, and \d*
			// also accepts empty parentheses.
			var regExp = new Regex($"{escapedDesiredName} \\((\\d*)\\)", RegexOptions.IgnoreCase);

			var uniqueNumberStrings = existingNameList
				.Select(existingName => regExp.Match(existingName))
				.Where(match => match.Success)
				.Select(match => match.Groups[1].Value)
				.ToArray();

			if (uniqueNumberStrings.Any())
			{
				// An empty or over-large suffix fails TryParse, so that suffixed name becomes the
				// new desired name and is checked recursively.
				var unparsableSuffix = uniqueNumberStrings.FirstOrDefault(suffix => !int.TryParse(suffix, out var _));
				if (unparsableSuffix != null)
				{
					return Generate(existingNameList, desiredName + " (" + unparsableSuffix + ")");
				}

				var maxUniqueNumber = uniqueNumberStrings.Select(int.Parse).Max();

				// For example, with A, A (2) and a (5) existing, a request for A returns A (6).
				return desiredName + $" ({(maxUniqueNumber + 1)})";
			}

			return desiredName + " (2)";
		}

		private static string GetEscapeRegexpString(string desiredName)
		{
			return Regex.Escape(desiredName);
		}
	}
}
