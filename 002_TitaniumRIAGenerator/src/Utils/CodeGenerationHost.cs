using System.Collections.Generic;
using Microsoft.ServiceModel.DomainServices.Tools;
using Titanium.RIAGenerator.Generator;

namespace Titanium.RIAGenerator.Utils
{
    /// <summary>
    /// The host handed to the code generator: logging goes to the logging service, and share
    /// questions to the shared code service.
    /// </summary>
    internal class CodeGenerationHost : ICodeGenerationHost
    {
        ILoggingService loggingService;
        ISharedCodeService sharedCodeService;

        public CodeGenerationHost(ILoggingService loggingService, ISharedCodeService sharedCodeService)
        {
            this.loggingService = loggingService;
            this.sharedCodeService = sharedCodeService;
        }

        public bool HasLoggedErrors
        {
            get { return loggingService.HasLoggedErrors; }
        }

        public void LogError(string message, string subcategory, string errorCode, string helpKeyword, string file, int lineNumber, int columnNumber, int endLineNumber, int endColumnNumber)
        {
            loggingService.LogError(message, subcategory, errorCode, helpKeyword, file, lineNumber, columnNumber, endLineNumber, endColumnNumber);
        }

        public void LogWarning(string message, string subcategory, string errorCode, string helpKeyword, string file, int lineNumber, int columnNumber, int endLineNumber, int endColumnNumber)
        {
            loggingService.LogWarning(message, subcategory, errorCode, helpKeyword, file, lineNumber, columnNumber, endLineNumber, endColumnNumber);
        }

        public void LogError(string message)
        {
            loggingService.LogError(message);
        }

        public void LogWarning(string message)
        {
            loggingService.LogWarning(message);
        }

        public void LogMessage(string message)
        {
            loggingService.LogMessage(message);
        }

        public CodeMemberShareKind GetTypeShareKind(string typeName)
        {
            return sharedCodeService.GetTypeShareKind(typeName);
        }

        public CodeMemberShareKind GetPropertyShareKind(string typeName, string propertyName)
        {
            return sharedCodeService.GetPropertyShareKind(typeName, propertyName);
        }
    }
}
