using System;

namespace Core.Framework.Extension.Annotations
{
	/// <summary>
	/// Marks a parameter, field or return value that is never null.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	public sealed class NotNullAttribute : Attribute
	{
	}
}
