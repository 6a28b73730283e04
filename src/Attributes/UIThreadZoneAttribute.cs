/*
 * Marker attribute that carries no data; since it declares no AttributeUsage, it can be applied to
 * any target.
 */
using System;

namespace Core.Framework.Extension.Attributes
{
	public class UIThreadZoneAttribute : Attribute
	{
	}
}
