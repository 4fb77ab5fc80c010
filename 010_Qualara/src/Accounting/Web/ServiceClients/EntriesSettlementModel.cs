/*
 * Names two entries by id together with the amount settled between them.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public class EntriesSettlementModel
{
    public decimal Amount { get; set; }
    public int Entry1Id { get; set; }
    public int Entry2Id { get; set; }
}
