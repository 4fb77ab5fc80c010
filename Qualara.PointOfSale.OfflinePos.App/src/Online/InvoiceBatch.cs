/*
 * Declares immutable record types for the outcome of an invoice booking check and for the task,
 * operator, address-option and header-access data that go with it.
 */
using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Nodes;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Online;

public sealed record InvoiceBookingCheck(IReadOnlyList<string> Warnings, string Blocked)
{
    public DateTimeOffset? DateToConfirm { get; init; }
    public int OrganizationalUnitId { get; init; }
    /// <summary>
    /// Each required list must be assigned in the object initializer of every new check, or the
    /// code does not compile.
    /// </summary>
    public required IReadOnlyList<int> TasksToComplete { get; init; }
    public required IReadOnlyList<InvoiceOrderTask> TasksToAsk { get; init; }
    public required IReadOnlyList<int> InstancesToService { get; init; }
    public InvoiceOrderOperator? Operator { get; init; }
    public required IReadOnlyList<MissingAttributes> MissingAttributes { get; init; }
}

public sealed record CustomerAddressOption(int Id, string Label);

public sealed record InvoiceOrderOperator(int SalesOrderId, int? OperatorUserId, IReadOnlyList<OperatorInfo> Options);

public sealed record InvoiceOrderTask(int TaskId, string? Title, DateTimeOffset? Start);

public sealed record InvoiceHeaderAccess(bool All, bool Contact, bool InternalNote)
{
    /// <summary>
    /// True when at least one of the three flags is set; for example, Contact alone makes it true.
    /// </summary>
    public bool Any => All || Contact || InternalNote;
}
