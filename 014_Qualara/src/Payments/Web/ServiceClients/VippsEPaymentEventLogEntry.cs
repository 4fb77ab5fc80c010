/*
 * One event-log line for a Vipps e-payment. It holds the event name, a success flag, a timestamp,
 * and the amount as a long in minor units with a currency string.
 */
using System;

namespace Qualara.Payments.Web.ServiceClients;

public class VippsEPaymentEventLogEntry
{
    public long AmountInMinorUnits { get; set; }

    public string Currency { get; set; } = default!;

    public string EventName { get; set; } = default!;

    public bool IsSuccess { get; set; }

    public DateTimeOffset Timestamp { get; set; }
}
