/*
 * Defines the marker type that C# init accessors need where the framework lacks it.
 */
namespace System.Runtime.CompilerServices
{
	using System.ComponentModel;

	[EditorBrowsable(EditorBrowsableState.Never)]
	class IsExternalInit { }
}
