/*
 * An empty resource service interface and its empty implementation.
 */
namespace VisualPiano.Services
{
    public interface IResourceService
    {
    }

    public class ResourceService : IResourceService
    {
    }
}
