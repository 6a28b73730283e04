/*
 * Minimal reporting contract with one informational channel and one error message channel.
 */
namespace Core.Framework.Extension.Application.Instrumentation.Log
{
    public interface IErrorReporter
    {
	    void Info(string message);
	    
	    void Error(string errorMessage);
    }
}
