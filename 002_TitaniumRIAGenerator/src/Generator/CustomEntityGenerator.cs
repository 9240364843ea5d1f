/*
 * Customises the RIA Services C# entity generator. Entity Framework model attributes, SoapIgnore
 * and Include are stripped before output, the server namespace is rewritten to the generated
 * namespace, and attribute text named in app settings is swapped. When a class declaration is
 * emitted, it also builds an XmlCommentsProvider from a Documentation folder beside the server
 * project. Each property written after that is preceded by its comments from that provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.ServiceModel.DomainServices.Tools.TextTemplate.CSharpGenerators;
using System.Data.Objects.DataClasses;
using System.Xml.Serialization;
using Titanium.RIAGenerator.Configuration;
using Titanium.RIAGenerator.Generator.XmlComment;
using System.ServiceModel.DomainServices.Server;
using System.Linq;

namespace Titanium.RIAGenerator.Generator
{
    internal sealed class CustomEntityGenerator : CSharpEntityGenerator
    {
        XmlCommentsProvider xmlCommentsProvider;
        public string ServerRootNamespace { get; set; }
        public string GeneratedCodeNamespace { get; set; }
        public string FolderRoot { get; set; }
         protected override void GenerateAttributes(IEnumerable<Attribute> attributes)
        {
            attributes = RemoveUnwantedAttribute(attributes);
            base.GenerateAttributes(attributes);
        }

         protected override void GenerateAttributes(IEnumerable<Attribute> attributes, bool forcePropagation)
        {
            attributes = RemoveUnwantedAttribute(attributes);
            base.GenerateAttributes(attributes, forcePropagation);
        }

        private IEnumerable<Attribute> RemoveUnwantedAttribute(IEnumerable<Attribute> attributes)
        {
            // Matches exact runtime types only, so subclasses of these attributes pass through.
            // Except also yields distinct elements, so attributes that compare equal collapse into
            // one.
            var attListToRemove = (from atts in attributes.ToList() where (atts.GetType() == typeof(EdmEntityTypeAttribute) ||
                                atts.GetType() == typeof(EdmScalarPropertyAttribute) ||
                                atts.GetType() == typeof(EdmRelationshipNavigationPropertyAttribute) ||
                                atts.GetType() == typeof(SoapIgnoreAttribute) ||
                                atts.GetType() == typeof(IncludeAttribute)) select atts).ToList();
            return attributes.Except(attListToRemove);
         }
        public override string TransformText()
        {
            string transformedText = base.TransformText().Replace(ServerRootNamespace, GeneratedCodeNamespace);
            // The first Replace also rewrites the namespace inside data contract URIs, and this
            // line restores it. For example, with Shop.Web as the server namespace and Shop.Client
            // as the generated one, ".../2004/07/Shop.Client" goes back to ".../2004/07/Shop.Web",
            // so the contract namespace stays the server's.
            transformedText = transformedText.Replace("http://schemas.datacontract.org/2004/07/" + GeneratedCodeNamespace, "http://schemas.datacontract.org/2004/07/" + ServerRootNamespace);
            transformedText = LocaliseAttributeErrorMessage(transformedText);
            return transformedText;
        } 
        string LocaliseAttributeErrorMessage(string transformtext)
        {
            // Both keys must exist in app settings, because Read throws on a missing key.
            string oldAttribute = AppConfig.Read("OldEntityAttribute");
            string newAttribute = AppConfig.Read("NewEntityAttribute");
            return transformtext.Replace(oldAttribute, newAttribute);
        }
        protected override void GenerateClassDeclaration()
        {
            try 
            {
                string documentationFolder = base.ClientCodeGenerator.Options.ServerProjectPath;
                if (documentationFolder.Contains("{SolutionFolder}"))
                    documentationFolder = documentationFolder.Replace("{SolutionFolder}", this.FolderRoot);
                // Drops the last path segment and appends Documentation. For example,
                // "{SolutionFolder}\Shop.Web\Shop.Web.csproj" with FolderRoot "C:\src" becomes
                // "C:\src\Shop.Web\Documentation".
                int i = documentationFolder.LastIndexOf('\\');
                documentationFolder = documentationFolder.Remove(i) + @"\Documentation";
                xmlCommentsProvider = new XmlCommentsProvider(Type, documentationFolder);
                WriteLine(string.Empty);
                WriteLine(xmlCommentsProvider.GetClassComments(Type));
            }
            catch (Exception) { }
            base.GenerateClassDeclaration();
        }
        protected override void GenerateProperty(PropertyDescriptor propertyDescriptor)
        {
            // Stays null while no class declaration has built a provider.
            if (this.xmlCommentsProvider != null)
            {
                string comment = this.xmlCommentsProvider.GetPropertyComments(propertyDescriptor);
                if (!string.IsNullOrEmpty(comment))
                {
                    this.WriteLine(string.Empty);
                    this.WriteLine(comment);
                }
            }
            base.GenerateProperty(propertyDescriptor);
        }
    }
}
