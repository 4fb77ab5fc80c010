namespace Qualara.Payments.Web.ServiceClients;

/// <summary>
/// Stores info about whether the invoice is in the processing state and, in case of failure, 
/// what are the failure error messages
/// </summary>
public class BillwerkInvoiceStateInfo
{
    /// <summary>
    /// If <see cref="State"/> is <see cref="BillwerkInvoiceState.TransientError"/> or 
    /// <see cref="BillwerkInvoiceState.Failed"/>, stores detailed error message. In all other states, null.
    /// </summary>
    public string? Error { get; set; }

    /// <summary>
    /// Defines the timestamp in UTC. Until this timestamp the <see cref="ICheckBillwerkInvoiceStateProcessor"/>
    /// doesn't check Billwerk for state of the invoice in <see cref="BillwerkInvoiceState.Processing"/> state.
    /// </summary>
    public DateTimeOffset? PostponeStatusCheckingUntil { get; set; }

    /// <summary>
    /// Indicates the state of the invoice
    /// </summary>
    public BillwerkInvoiceState State { get; set; }

    /// <summary>
    /// Defines how many times the <see cref="ICheckBillwerkInvoiceStateProcessor"/> checked Billwerk
    /// for the state of the invoice in <see cref="BillwerkInvoiceState.Processing"/> state.
    /// </summary>
    public int StateCheckingAttempts { get; set; }
}
