/*
 * Result of parsing an import file: column headers, parsed entries and a result code.
 */
using System.Collections.Generic;

namespace Qualara.Accounting.Web.ServiceClients
{
    public class ParseImportAccountingFileResult
    {
        public IList<ImportAccountingParsedColumnHeader> Columns { get; set; }
        public IList<ImportAccountingParsedEntry> Entries { get; set; }
        public ParseImportAccountingFileResultCode ResultCode { get; set; }


        /// <summary>
        /// Both lists start empty, so a result built with this constructor has non-null lists even
        /// when nothing was parsed.
        /// </summary>
        public ParseImportAccountingFileResult()
        {
            Columns = new List<ImportAccountingParsedColumnHeader>();
            Entries = new List<ImportAccountingParsedEntry>();
        }
    }
}
