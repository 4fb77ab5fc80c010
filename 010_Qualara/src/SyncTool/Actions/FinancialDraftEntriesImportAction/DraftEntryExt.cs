/*
 * Plain data holder that pairs a DraftEntry with an id, an account identifier, appendix and
 * counter-appendix numbers, a kind string and a VAT account number.
 */
using Qualara.Accounting.Web.ServiceClients;
using Qualara.SyncTool.Common;

namespace Qualara.SyncTool.Actions.FinancialDraftEntriesImportAction
{
    public class DraftEntryExt
    {
        public int Id;
        public string AccountIdentifier;
        public DraftEntry DraftEntry;
        public int? AppendixNumber;
        public int? CounterAppendixNumber;
        public string Kind;
        public string VatAccountNumber;
    }
}
