/*
 * Last check-in details for a callback QR: a nullable time and a nullable customer token.
 */
using System;

namespace Qualara.Payments.Web.ServiceClients;

public class VippsMerchantCallbackQrCheckinInfo
{
    public DateTimeOffset? At { get; set; }

    public string? CustomerToken { get; set; }
}
