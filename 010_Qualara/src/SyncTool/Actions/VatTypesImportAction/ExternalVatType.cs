/*
 * Plain record of one VAT type row from the source query, with nullable account numbers and rates.
 */
namespace Qualara.SyncTool.Actions.VatTypesImportAction
{
    public class ExternalVatType
    {
        public int? AccountNumber;
        public string Code;
        public string DisplayName;
        public decimal? Rate;
        public decimal? UsedRate;
        public int? UsedVatAccountNumber;

        public ExternalVatType()
        {
        }
    }
}
