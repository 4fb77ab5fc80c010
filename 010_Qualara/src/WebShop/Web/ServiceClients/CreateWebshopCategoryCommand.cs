/*
 * A command to create a webshop category that returns an int. ModelUpdates can carry further
 * webshop-category updates, such as the Add and Change update types in this document.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class CreateWebshopCategoryCommand : ICommandWithResult<int>
    {
        public Optional<int> ImageId { get; set; }
        public List<IModelUpdateContract<WebshopCategory>> ModelUpdates { get; set; }
        public required string Name { get; set; }
        /// <summary>
        /// Optional rather than required, so the command can be built without setting a parent id.
        /// </summary>
        public Optional<int> ParentCategoryId { get; set; }        
        public required int WebshopId { get; set; }

        /// <summary>
        /// Starts ModelUpdates as an empty list so callers can add updates without a null check; an
        /// object initializer may still replace it.
        /// </summary>
        public CreateWebshopCategoryCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<WebshopCategory>>();
        }
    }
}
