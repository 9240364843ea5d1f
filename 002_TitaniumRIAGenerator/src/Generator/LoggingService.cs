/*
 * Implements both RIA code-generation logging interfaces but discards every message, warning and
 * error, so generation produces no log output.
 */
namespace Titanium.RIAGenerator.Generator
{
    using Microsoft.ServiceModel.DomainServices.Tools;

    public class LoggingService : ILoggingService, ILogger
    {
        public bool HasLoggedErrors
        {
            get
            {
                // Always false, even after LogError is called, so callers that check it always see
                // a run without errors.
                return false;
            }
        }

        /// <summary>
        /// The message and every location argument are ignored.
        /// </summary>
        public void LogError(string message, string subcategory, string errorCode, string helpKeyword, string file, int lineNumber, int columnNumber, int endLineNumber, int endColumnNumber)
        {            
        }
        
        public void LogWarning(string message, string subcategory, string errorCode, string helpKeyword, string file, int lineNumber, int columnNumber, int endLineNumber, int endColumnNumber)
        {            
        }

        public void LogError(string message)
        {
        }

        public void LogMessage(string message)
        {
        }

        public void LogWarning(string message)
        {
        }
    }

}
