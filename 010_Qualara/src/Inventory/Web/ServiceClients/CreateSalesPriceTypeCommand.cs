/*
 * Describes a request to create a sales price type. Kind, IsEnabled, ModelUpdates and both names
 * are all required members.
 */
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    /// <summary>
    /// Answers with a CreateSalesPriceTypeResult: the new id and the result code.
    /// </summary>
    public class CreateSalesPriceTypeCommand : ICommandWithResult<CreateSalesPriceTypeResult>
    {
        public required string DisplayName { get; set; }
        public required bool IsEnabled { get; set; }
        public required SalesPriceTypeKind Kind { get; set; }
        public required IList<IModelUpdateContract<SalesPriceType>> ModelUpdates { get; set; }
        public required string SystemName { get; set; }
    }

    /// <summary>
    /// Id is nullable, so a reader must handle a result that carries a ResultCode but no id.
    /// </summary>
    public class CreateSalesPriceTypeResult
    {
        public int? Id { get; set; }
        public CreateSalesPriceTypeResultCode ResultCode { get; set; }
    }
}
