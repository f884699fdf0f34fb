/*
 * Fetches content for a physical path with chosen compression and registers path aliases.
 */
namespace ZENMETIX.Toolbox.Web.Content
{
    public interface IFileContentPolicy
    {
        IContentPolicyResult Get(string physicalPath, CompressionType compression );

        bool SetAlias( string physicalPath, string aliasPath );
    }
    
}
