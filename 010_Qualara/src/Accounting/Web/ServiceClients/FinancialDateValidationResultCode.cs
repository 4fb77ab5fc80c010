namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Result codes of financial date validation.
    /// </summary>
    public enum FinancialDateValidationResultCode
    {
        PartIsOpen = 0 //Zero-based enum values seems weird. But it guarantees default value equal to PartIsOpen.
        ,
        PartIsClosed,
        PartIsAbsent
    }
}
