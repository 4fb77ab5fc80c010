// Generated
#nullable disable

using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Reports the outcome of regenerating outgoing payment batches: the kind, the batch and
/// organizational unit Ids, an optional bank account setup, a requisites error and the zero or
/// negative lines found.
/// </summary>
public class RegenerateOutgoingPaymentBatchResult
{
    public int? BankAccountSetupId { get; set; }

    public IReadOnlyList<int> BatchIds { get; set; }

    public RegenerateOutgoingPaymentBatchResultKind Kind { get; set; }

    public IReadOnlyList<int> OrganizationalUnitIds { get; set; }

    public GenerateOutgoingPaymentResult RequisitesError { get; set; }

    public IReadOnlyList<OutgoingPaymentExportZeroOrNegativeLine> ZeroOrNegativeLines { get; set; }
}
