/*
 * Refers to an end of year operation by its Id alone.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class EndOfYearOperationReference
{
    public int Id { get; set; }
}
