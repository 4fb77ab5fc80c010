/*
 * Carries one report file as a Base64 string, with its culture and format wrapped in Optional.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Requests;

    public class ReportFileModel
    {
        public string BodyBase64 { get; set; }
        public Optional<string> CultureName { get; set; }
        public string ReportFileName { get; set; }
        public Optional<ReportFormat> ReportFormat { get; set; }
    }
}
