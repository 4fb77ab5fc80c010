/*
 * Carries Optional sales-order fields for a calendar task: order id, identifier, subject, customer
 * id and name, and type id and display name. None of the int members can carry null.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Scheduling.Web.ServiceClients;

public class ChangeTaskSalesOrderFieldsetUpdate : IModelUpdateContract<CalendarTaskEntity>
{
    public Optional<int> CustomerActorId { get; set; }

    public Optional<string> CustomerFullName { get; set; }

    public Optional<string> Identifier { get; set; }

    public Optional<int> SalesOrderId { get; set; }

    public Optional<string> Subject { get; set; }

    public Optional<string> TypeDisplayName { get; set; }

    public Optional<int> TypeId { get; set; }
}
