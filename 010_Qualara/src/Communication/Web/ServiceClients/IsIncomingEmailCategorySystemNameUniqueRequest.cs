/*
 * Asks whether Pattern is free as a category system name within the required accounting metadata
 * record, with IdsToExclude optionally naming ids to leave out.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class IsIncomingEmailCategorySystemNameUniqueRequest : IIsStringUniqueRequest
{
    public required int AccountingMetadataRecordId { get; set; }

    /// <inheritdoc />
    public Optional<List<int>> IdsToExclude { get; set; }

    /// <inheritdoc />
    public required string Pattern { get; set; }
}
