/*
 * Separator and comment-marker strings for CSV and config text: a semicolon between elements and a
 * comma inside one.
 */
namespace ZENMETIX.Toolbox.Config
{
    public static class Definitions
    {
        public const string CSV_InElement_Separator = ",";
        public const string CSV_Element_Separator = ";";
        public const string CFG_Element_Separator = ":";
        public const string CFG_CSV_Comment_Marker = "'";
    }
}
