/*
 * Content ready to serve: MIME type, bytes with their length, compression, and a derived result
 * for requested byte ranges.
 */
using System.Collections.Generic;
using ZENMETIX.Toolbox.Data;

namespace ZENMETIX.Toolbox.Web.Content
{
    public interface IContentPolicyResult
    {
        string MimeType { get; }
        
        byte[] Data { get; }
        int DataLen { get; }

        CompressionType Compression { get; }

        IContentPolicyResult CreatePartial(IList<RangeSpecifier> ranges);
    }
}
