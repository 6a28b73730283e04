/*
 * Declares an empty public class that has no members or behavior.
 */
namespace Core.Framework.Extension
{
	public class CoreFrameworkExtensionPclSatelliteClass
	{
	}
}
