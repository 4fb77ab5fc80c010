/*
 * An update contract for Report that carries three native-PDF flags, IsAutoFit, IsAutoOrientation
 * and UseNativePdfPrinter, each as Optional<bool?>.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api;
    using Qualara.Core.Contract.Api.Commands;
    using Qualara.Core.Contract.Api.Requests;

    public class ReportNativePdfPropertiesUpdate : IModelUpdateContract<Report>
    {
        public Optional<bool?> IsAutoFit { get; set; }

        public Optional<bool?> IsAutoOrientation { get; set; }

        public Optional<bool?> UseNativePdfPrinter { get; set; }
    }
}
