/*
 * Answers share queries with fixed values and ignores every argument: types and methods are always
 * reported as shared, and properties as not shared.
 */
using System.Collections.Generic;
using System.Data.Objects.DataClasses;
using System.ServiceModel.DomainServices.Server;
using Microsoft.ServiceModel.DomainServices.Tools;

namespace Titanium.RIAGenerator.Generator
{
    internal class SharedCodeService : ISharedCodeService
    {
        public CodeMemberShareKind GetMethodShareKind(string typeName, string methodName, IEnumerable<string> parameterTypeNames)
        {
            return CodeMemberShareKind.Shared;
        }

        public CodeMemberShareKind GetPropertyShareKind(string typeName, string propertyName)
        {
            return CodeMemberShareKind.NotShared;
        }

        public CodeMemberShareKind GetTypeShareKind(string typeName)
        {
            return CodeMemberShareKind.Shared;
        }
    }
}
