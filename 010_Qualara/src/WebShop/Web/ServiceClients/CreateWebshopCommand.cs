/*
 * A command to create a webshop with a required name, organizational unit, integration kind and
 * auto-sync flag, returning an int. ModelUpdates holds extra webshop updates, such as the settings
 * updates in this document.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class CreateWebshopCommand : ICommandWithResult<int>
    {
        
        public required WebshopIntegrationKind IntegrationKind { get; set; }
        public required bool IsAutoSync { get; set; }
        public List<IModelUpdateContract<Webshop>> ModelUpdates { get; set; }
        public required string Name { get; set; }
        public required int OrganizationalUnitId { get; set; }        

        /// <summary>
        /// Initializes ModelUpdates to an empty list so that adding updates needs no null check.
        /// </summary>
        public CreateWebshopCommand()
        {
            ModelUpdates = new List<IModelUpdateContract<Webshop>>();
        }
    }
}
