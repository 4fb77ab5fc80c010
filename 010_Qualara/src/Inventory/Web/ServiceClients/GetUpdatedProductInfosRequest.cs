using System;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Inventory.Web.ServiceClients
{    
    /// <summary>
    ///     Request for all product infos, which are updated since given date.
    /// </summary>
    /// <seealso cref="Qualara.Core.Contract.Api.Requests.IRequest" />
    public class GetUpdatedProductInfosRequest : IRequest
    {
        /// <summary>
        /// Required lower bound on update time; being a DateTimeOffset, it carries its UTC offset.
        /// </summary>
        public required System.DateTimeOffset SinceDate { get; set; }
    }
}
