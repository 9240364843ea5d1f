/*
 * Wraps the executable's configuration file as process-wide static state. The static constructor
 * opens the file once and exposes the list from "projectGeneratorSection". Every other method
 * reads or changes that same loaded object. Each mutator first edits the in-memory collection or
 * app settings, then saves the modified sections and refreshes the project generator section, so
 * every change is written at once rather than batched.
 */
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Windows;

namespace Titanium.RIAGenerator.Configuration
{
    public static class AppConfig
    {
        /// <summary>
        /// Opened once in the static constructor and shared by every method, so all reads and saves
        /// go through this single loaded snapshot of the file.
        /// </summary>
        private static System.Configuration.Configuration config;
        public static ProjectGeneratorCollection ProjectGenerators { get; set; }
        static AppConfig()
        {
            config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // The section must exist, because the result of the cast is dereferenced at once;
            // otherwise the first use of AppConfig fails during type initialization.
            ProjectGenerators = ((ProjectGeneratorSection)config.GetSection("projectGeneratorSection")).List;
        }

        /// <summary>
        /// The key must exist: the settings indexer yields null for an unknown key, so reading
        /// Value then throws.
        /// </summary>
        public static string Read(string key)
        {
            return config.AppSettings.Settings[key].Value;
        }
        public static void Write(string key, string value)
        {
            // Setting Value on an unknown key throws on the null element, and the catch turns that
            // case into an add, so Write works as insert-or-update.
            try
            {
                config.AppSettings.Settings[key].Value = value;
            }
            catch
            {
                config.AppSettings.Settings.Add(new KeyValueConfigurationElement(key, value));
            }
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("projectGeneratorSection");
        }


        public static void AddProjectGenerator(ProjectGeneratorElement projectGenerator)
        {
            ProjectGenerators.Add(projectGenerator);
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("projectGeneratorSection");
        }

        public static void UpdateProjectGenerator(ProjectGeneratorElement projectGenerator)
        {
            ProjectGenerators.Update(projectGenerator);
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("projectGeneratorSection");
        }
        public static void RemoveProjectGenerator(ProjectGeneratorElement projectGeneratorElement)
        {
            ProjectGenerators.Remove(projectGeneratorElement);
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("projectGeneratorSection");
        }
        public static void RemoveProjectGenerators(IEnumerable<ProjectGeneratorElement> projectGeneratorElements)
        {
            projectGeneratorElements.ToList().ForEach(pg => ProjectGenerators.Remove(pg));
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("projectGeneratorSection");
        }
        public static void RemoveSolutionGenerators(string projectSolutionName)
        {
            // ToList takes a snapshot of the matches before removing them, because removing items
            // while enumerating the live collection could invalidate the enumeration.
            ProjectGenerators.OfType<ProjectGeneratorElement>().Where(pge => pge.Solution == projectSolutionName).ToList().ForEach(pg => ProjectGenerators.Remove(pg));
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("projectGeneratorSection");
        }
        public static void RenameProjectGeneratorSolution(string oldSolutionPath, string newSolutionPath)
        {
            // Matching uses exact string equality, so paths that differ only in case or in a
            // trailing slash are not renamed.
            ProjectGenerators.OfType<ProjectGeneratorElement>().Where(p => p.Solution == oldSolutionPath).ToList().ForEach(p => p.Solution = newSolutionPath);
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("projectGeneratorSection");
        }
    }
}
