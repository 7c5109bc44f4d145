// Stand-in for Devdog's shared library: the namespace Devdog.General, which src/ names in using lines but calls
// nothing from. C# has no empty namespace declaration that survives compilation, so it holds a tiny internal
// marker type; written for this project.

namespace Devdog.General
{
    internal static class NamespaceMarker
    {
    }
}
