// Stand-in for the SimpleJSON library: only its namespace is imported, so it holds no members.
namespace SimpleJSON
{
    internal class SimpleJSONNamespace
    {
    }
}
