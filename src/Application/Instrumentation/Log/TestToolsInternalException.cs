/*
 * Thrown by LoggerFailHelper when test tools turn a developer error into a failure. It has the
 * four usual exception constructors, including the serialization one, and each passes straight to
 * Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Core.Framework.Extension.Application.Instrumentation.Log
{
	public  class TestToolsInternalException : Exception
	{
		public TestToolsInternalException()
		{
		}

		protected TestToolsInternalException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		public TestToolsInternalException(string message) : base(message)
		{
		}

		public TestToolsInternalException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}
}
