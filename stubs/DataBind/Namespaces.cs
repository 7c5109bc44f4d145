// Stand-in for Data Bind for Unity: the namespaces Slash.Serialization and Slash.Unity.DataBind.UI.Presentation.Context,
// which src/ names in using lines but calls nothing from. C# has no empty namespace declaration that
// survives compilation, so each holds a tiny internal marker type; written for this project.

namespace Slash.Serialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace Slash.Unity.DataBind.UI.Presentation.Context
{
    internal static class NamespaceMarker
    {
    }
}
