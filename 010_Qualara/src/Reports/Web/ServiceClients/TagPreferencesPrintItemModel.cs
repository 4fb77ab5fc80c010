/*
 * One print line: a report, the number of copies, and its printer preferences.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    public class TagPreferencesPrintItemModel
    {
        public LogicalPrinterPreferencesModel LogicalPrinterPreferences { get; set; }

        public int Quantity { get; set; }

        public Report Report { get; set; }
    }
}
