// Stand-in for the Facebook SDK's Facebook.HttpMethod.
namespace Facebook
{
    public enum HttpMethod { GET, POST }
}
