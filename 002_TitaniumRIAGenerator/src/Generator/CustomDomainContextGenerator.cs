/*
 * Adjusts the C# DomainContext code that the RIA Services text-template generator emits. Just
 * before the base class declaration, it writes an XML summary in French that names the server
 * project, taken from the project file path. Both GenerateAttributes overloads strip
 * QueryAttribute and RequiresAuthenticationAttribute before the base writes attributes. After
 * generation, TransformText swaps the server root namespace for the client namespace in the whole
 * text, so both properties must be set before it runs.
 */
namespace Titanium.RIAGenerator.Generator
{
    #region Usings

    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Linq;
    using System.ServiceModel.DomainServices.Server;

    using Microsoft.ServiceModel.DomainServices.Tools;
    using Microsoft.ServiceModel.DomainServices.Tools.TextTemplate;
    using Microsoft.ServiceModel.DomainServices.Tools.TextTemplate.CSharpGenerators;

    using Titanium.RIAGenerator.Generator.XmlComment;

    #endregion

    internal sealed class CustomDomainContextGenerator : CSharpDomainContextGenerator
    {
        #region Public

        /// <summary>
        /// Must be non-null and non-empty when TransformText runs, since String.Replace throws for
        /// a null or empty search value.
        /// </summary>
        public string ServerRootNamespace { get; set; }
        /// <summary>
        /// If null, String.Replace removes the server namespace text instead of substituting it.
        /// </summary>
        public string GeneratedCodeNamespace { get; set; }

        #endregion

        public override string TransformText()
        {
            // This is a plain text replace of every occurrence, so "Shop.Web" to "Shop.Client"
            // also turns "Shop.Web.Models" into "Shop.Client.Models", including inside string
            // literals and comments.
            return base.TransformText().Replace(this.ServerRootNamespace, this.GeneratedCodeNamespace);
        }

        /// <summary>
        /// Called on generate class declaration
        /// </summary>
        protected override void GenerateClassDeclaration()
        {
            // Only backslashes separate folders here; a path written with forward slashes stays
            // whole, and its directories end up in the name.
            var folderNames = this.ClientCodeGenerator.Options.ServerProjectPath.Split('\\');
            // For example, "C:\src\Shop.Web\Shop.Web.csproj" gives "Shop.Web.csproj", then
            // "Shop.Web".
            var serverProjectName = folderNames.Last().Replace(".csproj", string.Empty);
            
            this.WriteLine(string.Empty);
            this.WriteLine("/// <summary>");
            this.WriteLine(string.Format("/// DomainContext correspondant au DomainService «\u00A0{0}\u00A0».", serverProjectName));
            this.WriteLine("/// </summary>");
            
            // The summary is written first so that it sits directly above the class declaration.
            base.GenerateClassDeclaration();
        }

        /// <summary>
        /// Overriden method to remove unwanted attribute 
        /// </summary>
        /// <param name="attributes"> List of attribute </param>
        protected override void GenerateAttributes(IEnumerable<Attribute> attributes)
        {
            attributes = RemoveUnwantedAttribute(attributes);
            base.GenerateAttributes(attributes);
        }

        /// <summary>
        /// Overriden method to remove unwanted attribute
        /// </summary>
        /// <param name="attributes"> List of attribute </param>
        /// <param name="forcePropagation"> Propagation </param>
        protected override void GenerateAttributes(IEnumerable<Attribute> attributes, bool forcePropagation)
        {
            attributes = RemoveUnwantedAttribute(attributes);
            base.GenerateAttributes(attributes, forcePropagation);
        }

        /// <summary>
        /// Remove the  QueryAttribute and RequiresAuthenticationAttribute
        /// </summary>
        /// <param name="attributes">List of attribute</param>
        /// <returns></returns>
        private IEnumerable<Attribute> RemoveUnwantedAttribute(IEnumerable<Attribute> attributes)
        {
            // Matching is by exact type, so subclasses of these attributes are kept.
            var list = attributes.ToList().Where(a => a.GetType() == typeof(QueryAttribute) ||
                                 a.GetType() == typeof(RequiresAuthenticationAttribute)).ToList();

            // Except has set semantics, so equal duplicate attributes also collapse to one.
            return attributes.Except(list);
        }
    }
}
