/*
 * HTTP request methods, numbered from one for Get.
 */
namespace ZENMETIX.Toolbox.Web.Http
{
    public enum HttpMethod
    {
        Get = 1,
        Head = 2,
        Post = 3,
        Put = 4,
        Delete = 5,
        Trace = 6,
        Connect = 7
    }
}
