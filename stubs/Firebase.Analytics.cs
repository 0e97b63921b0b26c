// Stand-in for the Firebase Analytics SDK: only its namespace is imported, so it holds no members.
namespace Firebase.Analytics
{
    internal class FirebaseAnalyticsNamespace
    {
    }
}
