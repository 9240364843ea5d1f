/*
 * Selects debug or release output for generation.
 */
namespace Titanium.RIAGenerator.Generator
{
    public enum GenerationMode
    {
        Debug,
        Release
    }
}
