/*
 * Polling schedule of an e-payment: count of failed attempts, next run time and timeout time.
 */
using System;

namespace Qualara.Payments.Web.ServiceClients;

public class VippsEPaymentPollInfo
{
    public int FailedAttemptsCount { get; set; }

    public DateTimeOffset NextRunAt { get; set; }

    public DateTimeOffset TimeoutAt { get; set; }
}
