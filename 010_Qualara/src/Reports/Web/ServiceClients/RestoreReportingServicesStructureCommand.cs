/*
 * Carries no data; sending this ICommand is the whole request.
 */
namespace Qualara.Reports.Web.ServiceClients
{
    using Qualara.Core.Contract.Api.Commands;

    public class RestoreReportingServicesStructureCommand : ICommand
    {
    }
}
