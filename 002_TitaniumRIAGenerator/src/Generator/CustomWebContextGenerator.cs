/*
 * Post-processes the C# web context code produced by the RIA Services generator by rewriting
 * namespace prefixes.
 */
using System;
using Microsoft.ServiceModel.DomainServices.Tools.TextTemplate.CSharpGenerators;

namespace Titanium.RIAGenerator.Generator
{
    internal sealed class CustomWebContextGenerator : CSharpWebContextGenerator
    {
        public string ServerRootNamespace { get; set; }
        public string GeneratedCodeNamespace { get; set; }

        public override string TransformText()
        {
            // The trailing dot confines the replacement to qualified names: with "Acme.Web" and
            // "Acme.Client", "Acme.Web.Models" becomes "Acme.Client.Models", while a bare
            // "Acme.Web" is unchanged. The match is case-sensitive.
            return base.TransformText().Replace(String.Concat(ServerRootNamespace, '.'), String.Concat(GeneratedCodeNamespace, '.'));
        }
    }
}
