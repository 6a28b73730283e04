/*
 * Holds one shared static object for other code to lock on; the class has no other members.
 */
using Core.Framework.Extension.Application.Instrumentation.Log;

namespace Core.Framework.Extension.Application.Instrumentation.Log
{
	public class NLogTargetSyncronizer
    {
	    public static readonly object Lock = new object();
	}
}
