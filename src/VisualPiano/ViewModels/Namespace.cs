// The view cells have a using of this namespace; no type of these files belongs to it.
namespace VisualPiano.ViewModels
{
}
