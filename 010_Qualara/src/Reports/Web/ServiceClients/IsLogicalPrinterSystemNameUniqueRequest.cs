/*
 * Asks whether a logical printer system name pattern is unique, optionally ignoring the printers
 * whose ids are listed in IdsToExclude.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Reports.Web.ServiceClients
{
	public class IsLogicalPrinterSystemNameUniqueRequest : IIsStringUniqueRequest
	{
		public Optional<List<int>> IdsToExclude { get; set; }
		public required string Pattern { get; set; }
	}
}
