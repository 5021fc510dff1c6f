// Stand-in for namespaces the game only imports and uses nothing from: DOTween, More Effective Coroutines,
// SmartLocalization, gunit, Deprecated_Irony, Stan's Assets Foundation and UnityEngine.Networking. A namespace of
// a referenced assembly exists only through its types, so each holds an internal marker class.
namespace DG.Tweening
{
    internal static class NamespaceMarker
    {
    }
}

namespace MovementEffects
{
    internal static class NamespaceMarker
    {
    }
}

namespace SmartLocalization
{
    internal static class NamespaceMarker
    {
    }
}

namespace gunit.definition
{
    internal static class NamespaceMarker
    {
    }
}

namespace Deprecated_Irony
{
    internal static class NamespaceMarker
    {
    }
}

namespace SA.Foundation.Concurrency
{
    internal static class NamespaceMarker
    {
    }
}

namespace UnityEngine.Networking
{
    internal static class NamespaceMarker
    {
    }
}
