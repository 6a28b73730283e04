/*
 * Supplies indentation strings of four spaces per level, for example eight spaces for level 2.
 * GetOrCreateItem stores each string in a dictionary keyed by level.
 */
using System.Collections.Generic;
using Core.Framework.Extension.Extensions;

namespace Core.Framework.Extension.Application.Instrumentation.Performance
{
	public class IndentCache
	{
		private readonly Dictionary<int, string> _indentCache = new Dictionary<int, string>();

		public string GetIndent(int level)
		{
			return _indentCache.GetOrCreateItem(level, () => new string(' ', level * 4));
		}
	}
}
