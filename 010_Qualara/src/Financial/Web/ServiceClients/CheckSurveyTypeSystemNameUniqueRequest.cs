/*
 * Request for an IIsStringUniqueRequest check: a Pattern string that must be set, plus an optional
 * list of ids to leave out.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CheckSurveyTypeSystemNameUniqueRequest :  IIsStringUniqueRequest
    {

        public Optional<List<int>> IdsToExclude { get; set; }
        
        public required string Pattern { get; set; }
    }
}
