/*
 * Maps one project generator entry of the application configuration file onto typed properties. A
 * static constructor registers the eleven attributes once, and the overridden Properties hands
 * that shared collection to the ConfigurationElement base. Each property getter and setter then
 * reads or writes the base indexer by attribute name. Setting Solution also notifies subscribers
 * with the new solution name, so other parts can follow a solution rename.
 */
using System;
using System.Configuration;

namespace Titanium.RIAGenerator.Configuration
{
    public class ProjectGeneratorElement : ConfigurationElement
    {
        public event ProjectGeneratorSolutionChangedEventHandler ProjectGeneratorSolutionChanged;
        /// <summary>
        /// Copying the delegate to a local first means a handler that unsubscribes between the null
        /// check and the call cannot leave a null delegate to invoke.
        /// </summary>
        void RaiseProjectGeneratorSolutionChanged(string solutionName)
        {
            var projectGeneratorSolutionChanged = ProjectGeneratorSolutionChanged;
            if (projectGeneratorSolutionChanged != null)
            {
                projectGeneratorSolutionChanged(solutionName);
            }
        }

        /// <summary>
        /// Shared by every instance; they describe the attribute schema, not per-element values,
        /// which live in the base class's storage.
        /// </summary>
        static ConfigurationProperty identity;
        static ConfigurationProperty solution;
        static ConfigurationProperty assemblyGeneratedMode;
        static ConfigurationProperty clientProject;
        static ConfigurationProperty clientRootNamespace;
        static ConfigurationProperty serverProject;
        static ConfigurationProperty serverRootNamespace;
        static ConfigurationProperty generatedCodeNamespace;
        static ConfigurationProperty lastGeneratedDate;
        static ConfigurationProperty isLocked;
        static ConfigurationProperty name;
        static ConfigurationPropertyCollection properties;

        /// <summary>
        /// The only attribute registered with IsKey, so it identifies this element within a keyed
        /// configuration collection. The other attributes are marked IsRequired instead.
        /// </summary>
        public Guid Identity
        {
            get { return (Guid)this["identity"]; }
            set { this["identity"] = value; }
        }

        public string Solution
        {
            get { return (string)this["solution"]; }
            set
            {
                // The value is stored before the event fires, so a handler that reads Solution
                // already sees the new name.
                this["solution"] = value;
                RaiseProjectGeneratorSolutionChanged(value);
            }
        }

        public string AssemblyGeneratedMode
        {
            get { return (string)this["assemblyGeneratedMode"]; }
            set { this["assemblyGeneratedMode"] = value; }
        }

        public string ClientProject
        {
            get { return (string)this["clientProject"]; }
            set { this["clientProject"] = value; }
        }

        public string ClientRootNamespace
        {
            get { return (string)this["clientRootNamespace"]; }
            set { this["clientRootNamespace"] = value; }
        }

        public string ServerProject
        {
            get { return (string)this["serverProject"]; }
            set { this["serverProject"] = value; }
        }

        public string ServerRootNamespace
        {
            get { return (string)this["serverRootNamespace"]; }
            set { this["serverRootNamespace"] = value; }
        }

        public string GeneratedCodeNamespace
        {
            get { return (string)this["generatedCodeNamespace"]; }
            set { this["generatedCodeNamespace"] = value; }
        }

        /// <summary>
        /// Typed as DateTime, so an element that has never been given a date holds a value type,
        /// not null.
        /// </summary>
        public DateTime LastGeneratedDate
        {
            get { return (DateTime)this["lastGeneratedDate"]; }
            set { this["lastGeneratedDate"] = value; }
        }

        public bool IsLocked
        {
            get { return (bool)this["isLocked"]; }
            set { this["isLocked"] = value; }
        }

        public string Name
        {
            get { return (string)this["name"]; }
            set { this["name"] = value; }
        }

        /// <summary>
        /// ConfigurationElement reads and writes attributes only through this collection, so the
        /// indexer names used by the properties above must match the names registered in the static
        /// constructor.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get
            {
                return properties;
            }
        }

        /// <summary>
        /// Runs once, before the first instance or static member is used, so Properties never
        /// returns an unfilled collection. Adding an attribute needs three matching steps: a field,
        /// its registration here, and a property that uses the same name string.
        /// </summary>
        static ProjectGeneratorElement()
        {
            identity = new ConfigurationProperty("identity", typeof(Guid), null, ConfigurationPropertyOptions.IsKey);
            solution = new ConfigurationProperty("solution", typeof(string), null, ConfigurationPropertyOptions.IsRequired);
            assemblyGeneratedMode = new ConfigurationProperty("assemblyGeneratedMode", typeof(string), null, ConfigurationPropertyOptions.IsRequired);
            clientProject = new ConfigurationProperty("clientProject", typeof(string), null, ConfigurationPropertyOptions.IsRequired);
            clientRootNamespace = new ConfigurationProperty("clientRootNamespace", typeof(string), null, ConfigurationPropertyOptions.IsRequired);
            serverProject = new ConfigurationProperty("serverProject", typeof(string), null, ConfigurationPropertyOptions.IsRequired);
            serverRootNamespace = new ConfigurationProperty("serverRootNamespace", typeof(string), null, ConfigurationPropertyOptions.IsRequired);
            generatedCodeNamespace = new ConfigurationProperty("generatedCodeNamespace", typeof(string), null, ConfigurationPropertyOptions.IsRequired);
            lastGeneratedDate = new ConfigurationProperty("lastGeneratedDate", typeof(DateTime), null, ConfigurationPropertyOptions.IsRequired);
            isLocked = new ConfigurationProperty("isLocked", typeof(bool), null, ConfigurationPropertyOptions.IsRequired);
            name = new ConfigurationProperty("name", typeof(string), null, ConfigurationPropertyOptions.IsRequired);
            properties = new ConfigurationPropertyCollection();
            properties.Add(identity);
            properties.Add(solution);
            properties.Add(assemblyGeneratedMode);
            properties.Add(clientProject);
            properties.Add(clientRootNamespace);
            properties.Add(serverProject);
            properties.Add(serverRootNamespace);
            properties.Add(generatedCodeNamespace);
            properties.Add(lastGeneratedDate);
            properties.Add(isLocked);
            properties.Add(name);
        }
    }
}
