namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Validation constants for accounting metadata record.
    /// </summary>
    public static class AccountingMetadataRecordValidationConstants
    {
        /// <summary>
        /// Taken from https://erst.dk/oss/sundogsundhedsydelserogafgifter/selvvalgt-forsikring-og-forsikringstilskud-mv/refusionskonto-cpr-cvrnr/~/media/erhvervsoplysninger/forsikring_og_tilskud/refusionskonto/refusionskontoetal/pdf/kontrolregler8mod10pdf.pdf
        /// </summary>
        public const string CvrPattern = @"^[0-9]{8}$";
    }
}
