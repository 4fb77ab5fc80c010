/*
 * Asks whether Pattern is unique as a trustee name, optionally leaving out the ids in
 * IdsToExclude.
 */
namespace Qualara.Security.Web.ServiceClients;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

public class IsTrusteeNameUniqueRequest : IIsStringUniqueRequest
{
		public Optional<List<int>> IdsToExclude { get; set; }
				
		public required string Pattern { get; set; }
}
