/*
 * Declares a configuration section whose single unnamed default property holds the
 * projectGenerator collection, read through List.
 */
using System.Configuration;
 
namespace Titanium.RIAGenerator.Configuration
{
	public class ProjectGeneratorSection : ConfigurationSection
	{
		static readonly ConfigurationPropertyCollection proprietes;
		static readonly ConfigurationProperty listes;

		public ProjectGeneratorCollection List
		{
			get { return (ProjectGeneratorCollection)base[listes]; }
		}

		protected override ConfigurationPropertyCollection Properties
		{
			get { return proprietes; }
		}

		static ProjectGeneratorSection()
		{
			// The empty name and IsDefaultCollection place the projectGenerator elements directly
			// inside the section element.
			listes = new ConfigurationProperty (
					"",
					typeof(ProjectGeneratorCollection),
					null,
					ConfigurationPropertyOptions.IsDefaultCollection | ConfigurationPropertyOptions.IsRequired
				);
			proprietes = new ConfigurationPropertyCollection();
			proprietes.Add(listes);
		}
	}
}
