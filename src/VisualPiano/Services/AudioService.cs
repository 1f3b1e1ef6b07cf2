/*
 * An empty audio service interface and its empty implementation.
 */
namespace VisualPiano.Services
{
    public interface IAudioService
    {
    }

    public class AudioService : IAudioService
    {
    }
}
