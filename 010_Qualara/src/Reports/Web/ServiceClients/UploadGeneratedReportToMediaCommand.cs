/*
 * A command naming a generated report file by the Guid access token it requires.
 */
namespace Qualara.Reports.Web.ServiceClients;

using Qualara.Core.Contract.Api.Commands;
using Qualara.Reports.Web.ServiceClients;
using System;
using System.Net.Http;
using System.Security.Policy;

public class UploadGeneratedReportToMediaCommand : ICommand
{
    public required Guid ReportFileAccessToken { get; set; }
}
