/*
 * Holds a mime type and a byte payload as an IContentPolicyResult. CreatePartial builds a new
 * result from only the requested byte ranges.
 */
using System.Collections.Generic;
using ZENMETIX.Toolbox.Base;
using ZENMETIX.Toolbox.Data;
using ZENMETIX.Toolbox.Web.Http;

namespace ZENMETIX.Toolbox.Web.Content
{
    public class BaseContentPolicyResult : IContentPolicyResult
    {
        public BaseContentPolicyResult(string mimetype, byte[] data)
        {
            MimeType = mimetype;
            Data = data;
            Compression = CompressionType.None;
        }

        public HttpCode ResultCode { get; set; }
        public string MimeType { get; protected set; }
        public byte[] Data { get; protected set; }
        public CompressionType Compression { get; set; }

        /// <summary>
        /// Returns 0 when Data is null.
        /// </summary>
        public int DataLen
        {
            get { return Data?.Length
                    ?? 0; }
        }

        public virtual IContentPolicyResult CreatePartial(IList<RangeSpecifier> ranges)
        {
            // The new result keeps the mime type and compression of this one. Its ResultCode
            // starts at the type's default.
            var partialData = ranges.Extract(Data);
            return new BaseContentPolicyResult(MimeType, partialData.ToArray()) {Compression = Compression};
        }
    }
}
