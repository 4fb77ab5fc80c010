namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Financial period kind based on <see cref="System.DateTime.Now"/>.
    /// </summary>
    public enum FinancialPeriodKind
    {
        Historical = 0 //Zero-based enum values seems weird. But it guarantees default value equal to Historical.

        //Current year, quarter and month.
        ,
        Current,
        Future
    }
}
