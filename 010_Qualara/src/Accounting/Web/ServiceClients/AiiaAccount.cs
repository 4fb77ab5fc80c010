/*
 * Aiia account with an id, name, owner, sync status and nullable last sync time. BookedBalance is
 * a double, unlike the decimal amounts elsewhere in these models, and AiiaAccountNumber holds the
 * number as Bban and Iban strings.
 */
using System;

namespace Qualara.Accounting.Web.ServiceClients;
public class AiiaAccount {
    public double BookedBalance { get; set; }
    public string Id { get; set; }
    public DateTimeOffset? LastSynchronized { get; set; }
    public string Name { get; set; }
    public AiiaAccountNumber Number { get; set; }
    public string Owner { get; set; }
    public AiiaAccountSyncStatus SyncStatus { get; set; }
}

public class AiiaAccountNumber {
    public string Bban { get; set; }
    public string Iban { get; set; }
}
