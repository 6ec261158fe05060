// Stand-in for ArabicSupport (a right-to-left text fixer plug-in): the game only imports the
// namespace and calls nothing in it.
namespace ArabicSupport
{
    /// <summary>Only here so that `using ArabicSupport;` compiles; the namespace needs one type.</summary>
    internal static class NamespaceMarker { }
}
