/*
 * Request for one user's billed AI amounts across organizational units, bounded by a Range of
 * nullable timestamps, naming which properties to load.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Ai.Web.ServiceClients;

public class GetAiBilledAmountsRequest : IRequest
{
    public required IReadOnlyList<int> OrganizationalUnitIds { get; set; }

    public required AiBilledAmountProperties PropertiesToLoad { get; set; }

    public required Range<DateTimeOffset?> Range { get; set; }

    public required int UserId { get; set; }
}
