// Stand-in for the SimpleJSON plug-in: only its namespace, which the code imports and never calls.
namespace SimpleJSON
{
    internal static class JSONNamespace { }
}
