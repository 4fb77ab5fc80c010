namespace Qualara.Accounting.Web.ServiceClients
{
    /// <summary>
    /// Success is 1. Every other value reports why a number series could not be saved.
    /// </summary>
    public enum AccountingNumberSeriesResultCode
    {
        Success = 1,
        NullEndNumberAlreadyDefined,
        OverlapDetected,
        EndNumberNotBiggerStartNumber
    }
}
