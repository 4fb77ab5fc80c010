/*
 * Request for a generated report's stream, keyed by a Guid file access token.
 */
using Qualara.Core.Contract.Api.Requests;
using System;

namespace Qualara.Reports.Web.ServiceClients
{
	public class GetGeneratedReportStreamRequest : IRequest
	{
		public required Guid ReportFileAccessToken { get; set; }
	}
}
