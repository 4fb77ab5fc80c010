/*
 * Result-less command creating several converted non-stock appendices in one organizational unit;
 * the list and unit id are required.
 */
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class CreateConvertedNonStockAppendicesCommand : Qualara.Core.Contract.Api.Commands.ICommand
    {
        public required IList<ConvertedNonStockAppendixModel> Appendices { get; set; }

        public required int OrganizationalUnitId { get; set; }
    }
}
