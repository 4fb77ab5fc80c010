/*
 * Lookup of survey types matching Pattern, with MaxOptions as the option limit and optional
 * excluded ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients;

public class LookupSurveyTypeRequest : ILookupRequest
{
    public Optional<List<int>> IdsToExclude { get; set; }
    public required int MaxOptions { get; set; }
    public required string Pattern { get; set; }
}
