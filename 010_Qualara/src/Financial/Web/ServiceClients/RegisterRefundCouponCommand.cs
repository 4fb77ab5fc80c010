// Generated
#nullable disable

using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that a refund coupon be registered, typed both as a plain command and as one yielding
/// an int.
/// </summary>
public class RegisterRefundCouponCommand : ICommand, ICommandWithResult<int>
{
    /// <summary>
    /// Amount and Kind are the only required members; the identifier, date and related entity are
    /// optional.
    /// </summary>
    public required decimal Amount { get; set; }

    public Optional<int> CustomNumericIdentifier { get; set; }

    public Optional<DateTimeOffset> FinancialDate { get; set; }

    public required RefundCouponKind Kind { get; set; }

    public Optional<string> RelatedEntityDescription { get; set; }

    public Optional<int> RelatedEntityId { get; set; }
}
