/*
 * Delegate signatures for notifications about generator configuration and the view: a solution
 * changing or being removed, a project generator being removed or renamed, and the server project
 * changing.
 */
namespace Titanium.RIAGenerator.Configuration
{
    public delegate void ProjectGeneratorSolutionChangedEventHandler(string solutionName);
    public delegate void SolutionRemovedEventHandler(SolutionGeneratorElement element);
}

namespace Titanium.RIAGenerator.ViewParts
{
    public delegate void ProjectGeneratorRemovedEventHandler(GeneratorProjectViewModel gp);
    public delegate void GeneratedProjectNameChangedEventHandler(string projectGeneratorName);
    public delegate void ServerProjectChangedEventHandler();
}
