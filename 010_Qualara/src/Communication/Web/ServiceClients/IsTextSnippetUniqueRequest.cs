/*
 * Asks whether Pattern is unique among the text snippets of the required organizational unit,
 * leaving out any ids given in IdsToExclude.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Communication.Web.ServiceClients;

public class IsTextSnippetUniqueRequest : IIsStringUniqueRequest
{
    /// <inheritdoc />
    public Optional<List<int>> IdsToExclude { get; set; }

    public required int OrganizationalUnitId { get; set; }

    /// <inheritdoc />
    public required string Pattern { get; set; }
}
