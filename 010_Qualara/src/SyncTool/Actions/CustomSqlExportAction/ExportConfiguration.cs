/*
 * Carries the output settings resolved for one export run, so the file writer and field formatters
 * read path, encoding and per-type formats from one object rather than from the step options.
 */
using System.Text;

namespace Qualara.SyncTool.Actions.CustomSqlExportAction
{
    internal class ExportConfiguration
    {
        public string FullFilePath { get; set; }
        public Encoding Encoding { get; set; }
        public bool FirstRowIsHeader { get; set; }
        public string XmlOutputElement { get; set; }
        public string FieldSeparator { get; set; }
        public string QuoteCharacter { get; set; }
        public string BooleanYes { get; set; }
        public string BooleanNo { get; set; }
        public string DateFormat { get; set; }
        public System.Globalization.CultureInfo CultureInfo { get; set; }
        public string DecimalFormat { get; set; }
    }
}
