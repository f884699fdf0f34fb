/*
 * Report output formats; each Description holds the lowercase extension text, for example docx for
 * Docx.
 */
using System.ComponentModel;

namespace ZENMETIX.Toolbox.Models.Reporting
{
    public enum FileType
    {
        [Description("pdf")]
        Pdf = 0x00,

        [Description("xls")]
        Xls = 0x01,

        [Description("csv")]
        Csv = 0x02,

        [Description("docx")]
        Docx = 0x03,

        [Description("png")]
        Png = 0x04,

        [Description("html")]
        Html = 0x05
    }
}
