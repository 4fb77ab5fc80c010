/*
 * Payment entry generation modes: Aggregate 1, AggregateByCardIssuer 2, NotAggregate 3.
 */
namespace Qualara.Accounting.Web.ServiceClients;

public enum PaymentEntriesGenerationMode
{
    Aggregate = 1,
    AggregateByCardIssuer,
    NotAggregate,
}
