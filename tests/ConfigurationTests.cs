/*
 * Checks how AppConfig adds, updates, renames and removes generators and reads and writes
 * settings, by reading the program's .config file back from disk after each call rather than
 * trusting AppConfig's in-memory view. Each test builds its generators with NewGenerator, calls
 * AppConfig, then parses the saved file through Saved. The file's bytes are captured when the test
 * instance is created and restored in Dispose. Because the assertions count entries with Single
 * and Count, they rely on the file holding no generators when a test starts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using Titanium.RIAGenerator.Configuration;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The generators and settings kept in the program's .config file, through AppConfig. Each test
    /// puts the file back as it found it.
    /// </summary>
    public class ConfigurationTests : IDisposable
    {
        /// <summary>
        /// A solution path that is only stored in entries and matched as a string.
        /// </summary>
        const string Solution = @"C:\Work\Shop.sln";

        /// <summary>
        /// Each generator gets a fresh Guid, so two generators built with the same arguments still
        /// have different identities. Name is set equal to the namespace.
        /// </summary>
        static ProjectGeneratorElement NewGenerator(string solution, string generatedCodeNamespace)
        {
            return new ProjectGeneratorElement
            {
                Identity = Guid.NewGuid(),
                Solution = solution,
                AssemblyGeneratedMode = "Debug",
                ClientProject = @"{SolutionFolder}\Shop\Shop.csproj",
                ClientRootNamespace = "Shop",
                ServerProject = @"{SolutionFolder}\Shop.Web\Shop.Web.csproj",
                ServerRootNamespace = "Shop.Web",
                GeneratedCodeNamespace = generatedCodeNamespace,
                Name = generatedCodeNamespace,
                LastGeneratedDate = DateTime.MinValue,
                IsLocked = false
            };
        }

        /// <summary>
        /// The projectGenerator entries as saved in the file.
        /// </summary>
        static List<XElement> Saved()
        {
            // The file is parsed again on every call, so each result reflects only what AppConfig
            // has already written to disk.
            return XDocument.Load(ConfigurationFile)
                            .Descendants("projectGeneratorSection").Elements("projectGenerator").ToList();
        }

        /// <summary>
        /// The path of the config file the test host's AppDomain was set up with. The tests and
        /// AppConfig both use this one file.
        /// </summary>
        static readonly string ConfigurationFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
        /// <summary>
        /// xUnit creates a new instance for each test, so this snapshot is taken before that test
        /// changes anything.
        /// </summary>
        readonly byte[] foundConfiguration = File.ReadAllBytes(ConfigurationFile);

        /// <summary>
        /// Mono saves only the sections that changed, so the file's bytes are put back as well.
        /// </summary>
        public void Dispose()
        {
            // Clears the generators from AppConfig's in-memory collection first. The byte restore
            // after it then overwrites whatever this removal saved.
            AppConfig.RemoveProjectGenerators(AppConfig.ProjectGenerators.OfType<ProjectGeneratorElement>());
            File.WriteAllBytes(ConfigurationFile, foundConfiguration);
        }

        [Fact]
        public void AddedAndUpdatedGeneratorIsSavedWithItsLockState()
        {
            var generator = NewGenerator(Solution, "Shop.Client");
            AppConfig.AddProjectGenerator(generator);
            // Single also checks that adding wrote exactly one entry.
            Assert.Equal("Shop.Client", Saved().Single().Attribute("generatedCodeNamespace").Value);
            Assert.False(bool.Parse(Saved().Single().Attribute("isLocked").Value));

            generator.IsLocked = true;
            generator.Name = "Shop client";
            // The saved entry still has the same identity attribute, and Single shows the update
            // replaced the entry instead of adding a second one.
            AppConfig.UpdateProjectGenerator(generator);
            var saved = Saved().Single();
            Assert.True(bool.Parse(saved.Attribute("isLocked").Value));
            Assert.Equal("Shop client", saved.Attribute("name").Value);
            Assert.Equal(generator.Identity.ToString(), saved.Attribute("identity").Value);
        }

        [Fact]
        public void RenamingASolutionMovesOnlyItsGenerators()
        {
            AppConfig.AddProjectGenerator(NewGenerator(Solution, "Shop.Client"));
            AppConfig.AddProjectGenerator(NewGenerator(@"C:\Work\Other.sln", "Other.Client"));

            AppConfig.RenameProjectGeneratorSolution(Solution, @"D:\Shop\Shop.sln");

            // Only the entry with the old path changes, and the two entries keep the order in
            // which they were added.
            Assert.Equal(new[] { @"D:\Shop\Shop.sln", @"C:\Work\Other.sln" }, Saved().Select(g => g.Attribute("solution").Value));
        }

        [Fact]
        public void RemovingAGeneratorOrASolutionDropsOnlyThose()
        {
            var kept = NewGenerator(@"C:\Work\Other.sln", "Other.Client");
            var removed = NewGenerator(@"C:\Work\Other.sln", "Other.Admin");
            AppConfig.AddProjectGenerator(NewGenerator(Solution, "Shop.Client"));
            AppConfig.AddProjectGenerator(NewGenerator(Solution, "Shop.Admin"));
            AppConfig.AddProjectGenerator(kept);
            AppConfig.AddProjectGenerator(removed);

            AppConfig.RemoveProjectGenerator(removed);
            // Four were added and one was removed, leaving 3.
            Assert.Equal(3, Saved().Count);

            AppConfig.RemoveSolutionGenerators(Solution);
            // Both generators on the Shop solution are gone, so only the generator that was not
            // removed remains.
            Assert.Equal(kept.Identity.ToString(), Saved().Single().Attribute("identity").Value);
        }

        [Fact]
        public void OnExitGeneratorsWhoseNamespaceIsStillTheDefaultAreDropped()
        {
            // The namespace still has the braces of an unedited default name.
            AppConfig.AddProjectGenerator(NewGenerator(Solution, "{New RIA Generator (03:15:07)}"));
            AppConfig.AddProjectGenerator(NewGenerator(Solution, "Shop.Client"));

            // The rule of the main window's Exit handler.
            List<ProjectGeneratorElement> pgenerators = new List<ProjectGeneratorElement>();
            foreach (ProjectGeneratorElement pg in AppConfig.ProjectGenerators)
            {
                // Any namespace containing "{" matches, not only the default form. Matches are
                // collected here and removed after the loop, so the collection is not changed
                // while it is being enumerated.
                if (pg.GeneratedCodeNamespace.Contains("{"))
                    pgenerators.Add(pg);
            }
            AppConfig.RemoveProjectGenerators(pgenerators);

            Assert.Equal("Shop.Client", Saved().Single().Attribute("generatedCodeNamespace").Value);
        }

        [Fact]
        public void SettingsAreReadAndWrittenAndAMissingKeyIsAdded()
        {
            // Requires the config file to already hold this key with the value ErrorMessage.
            Assert.Equal("ErrorMessage", AppConfig.Read("OldEntityAttribute"));
            // Reading a key that is absent throws; the test only checks that some exception is
            // thrown.
            Assert.ThrowsAny<Exception>(() => AppConfig.Read("TestSetting"));
            AppConfig.Write("TestSetting", "one");
            // The second Write finds the key that the first one added. Single below shows it
            // overwrote the value rather than adding a duplicate.
            AppConfig.Write("TestSetting", "two");
            Assert.Equal("two", AppConfig.Read("TestSetting"));
            var saved = XDocument.Load(ConfigurationFile).Descendants("appSettings").Elements("add").Where(a => a.Attribute("key").Value == "TestSetting");
            Assert.Equal("two", saved.Single().Attribute("value").Value);
        }
    }
}
