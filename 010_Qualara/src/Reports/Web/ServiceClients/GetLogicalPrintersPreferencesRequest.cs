/*
 * Request for the preferences of the logical printers named in the list, at a required setting
 * level given as a LevelId.
 */
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;
using Qualara.ApplicationBuilder.Web.ServiceClients;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetLogicalPrintersPreferencesRequest : IRequest
	{
		public required List<string> LogicalPrinterSystemNames { get; set; }
		public required LevelId SettingLevel { get; set; }
	}
}
