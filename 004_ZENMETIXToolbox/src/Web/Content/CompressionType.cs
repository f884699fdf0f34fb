/*
 * Compression choices for content: none or GZip.
 */
namespace ZENMETIX.Toolbox.Web.Content
{
    public enum CompressionType
    {
        None,
        GZip
    }
}
