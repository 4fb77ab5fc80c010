/*
 * The print side of tag preferences: print items, logical printers that are not configured, and a
 * print state. The constructor creates both lists empty, so a new instance never holds null lists.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using System.Collections.Generic;

    public class TagPreferencesPrintModel
    {
        public IList<LogicalPrinter> NotConfiguredPrinters { get; set; }

        public IList<TagPreferencesPrintItemModel> PrintItems { get; set; }

        public TagPreferencesPrintState State { get; set; }

        public TagPreferencesPrintModel()
        {
            this.NotConfiguredPrinters = new List<LogicalPrinter>();
            this.PrintItems = new List<TagPreferencesPrintItemModel>();
        }
    }
}
