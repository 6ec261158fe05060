// Stand-in for SimpleJSON (a small JSON parser library): the game only imports the namespace and
// calls nothing in it.
namespace SimpleJSON
{
    /// <summary>Only here so that `using SimpleJSON;` compiles; the namespace needs one type.</summary>
    internal static class NamespaceMarker { }
}
