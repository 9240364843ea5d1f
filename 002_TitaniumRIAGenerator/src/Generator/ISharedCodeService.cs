/*
 * Contract for reporting whether a type, property or method is shared, expressed as a
 * CodeMemberShareKind.
 */
using System.Collections.Generic;
using Microsoft.ServiceModel.DomainServices.Tools;

namespace Titanium.RIAGenerator.Generator
{
    internal interface ISharedCodeService
    {
        CodeMemberShareKind GetMethodShareKind(string typeName, string methodName, IEnumerable<string> parameterTypeNames);
        CodeMemberShareKind GetPropertyShareKind(string typeName, string propertyName);
        CodeMemberShareKind GetTypeShareKind(string typeName);

    }
}
