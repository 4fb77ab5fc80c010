using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// Returns a list of the document layout kinds the given sales order type has defined.
    /// </summary>
    /// <remarks>Both document designs and layouts, eg. offer,timesheet, can be defined for a
    /// sales order type. Not all kinds have to be defined.</remarks>
    public class GetSalesOrderTypeDefinedLayoutKindsRequest : IRequest, IPolymorphicModel
    {
        /// <summary>
        /// The result can list fewer kinds than exist, since a type need not define every kind.
        /// </summary>
        public required int SalesOrderTypeId { get; set; }
    }
}
