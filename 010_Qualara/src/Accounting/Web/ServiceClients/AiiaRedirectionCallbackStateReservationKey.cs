/*
 * Wraps one Guid key for an Aiia redirection callback state reservation.
 */
using System;

namespace Qualara.Accounting.Web.ServiceClients;
public class AiiaRedirectionCallbackStateReservationKey {
    public System.Guid Key { get; set; }
}
