// Stand-in for RestSharp.Contrib.HttpUtility (RestSharp 104/105, not served here):
// hands on to System.Web.HttpUtility.
namespace RestSharp.Contrib
{
    public static class HttpUtility
    {
        public static string UrlEncode(string str)
        {
            return System.Web.HttpUtility.UrlEncode(str);
        }
    }
}
