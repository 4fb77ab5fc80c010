/*
 * Updates an ActionCode with the required customer and manufacturer actor ids, both set in the
 * same update.
 */
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients;

public class SetActionCodeManufacturerCustomerModelUpdate : IModelUpdateContract<ActionCode>
{
    public required int CustomerActorId
    {
        get;
        set;
    }
    public required int ManufacturerActorId
    {
        get;
        set;
    }
}
