/*
 * Forwards informational and error text to one static logger named ErrorReporter. That logger is
 * taken from LoggerFactory's strategy when the type is first used.
 */
using Core.Container.Attributes;

namespace Core.Framework.Extension.Application.Instrumentation.Log
{
	[Export(typeof(IErrorReporter))]
    public class ErrorReporter : IErrorReporter
    {
	    private static readonly ILogger _logger = LoggerFactory.GetClassLogger("ErrorReporter");
	    
	    public void Info(string message)
	    {
		    _logger.Info(message);
	    }

	    public void Error(string errorMessage)
	    {
			_logger.Error(errorMessage);
	    }
	}
}
