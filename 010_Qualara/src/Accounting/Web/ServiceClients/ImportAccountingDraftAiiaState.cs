/*
 * Holds a nullable ExpiresAt DateTimeOffset and an IsConnected bool that defaults to false.
 */
using System;

namespace Qualara.Accounting.Web.ServiceClients;

public class ImportAccountingDraftAiiaState
{
    public DateTimeOffset? ExpiresAt { get; set; }
    public bool IsConnected { get; set; }
}
