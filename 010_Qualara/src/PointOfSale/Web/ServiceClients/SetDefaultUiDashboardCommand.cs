/*
 * Sets the default UI dashboard by id. The id is required.
 */
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients {
    public class SetDefaultUiDashboardCommand : ICommand {
        public required int UiDashboardId { get; set; }
    }
}
