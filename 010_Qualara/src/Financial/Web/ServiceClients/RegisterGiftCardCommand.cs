// Generated
#nullable disable

using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

/// <summary>
/// Requests that one gift card be registered. It implements both ICommand and
/// ICommandWithResult&lt;int&gt;, so it can be used where either is expected.
/// </summary>
public class RegisterGiftCardCommand : ICommand, ICommandWithResult<int>
{
    public Optional<GiftCardCreationSourceModel> CreationSource { get; set; }

    public Optional<decimal> CustomAmount { get; set; }

    public Optional<int> CustomNumericIdentifier { get; set; }

    public Optional<string> CustomWebCode { get; set; }

    public Optional<string> ExternalReference { get; set; }

    public Optional<DateTimeOffset> FinancialDate { get; set; }

    /// <summary>
    /// The only required member, so a valid initializer can set just GiftCardTypeId and leave every
    /// Optional member unset.
    /// </summary>
    public required int GiftCardTypeId { get; set; }

    public Optional<int> OrganizationalUnitId { get; set; }
}
