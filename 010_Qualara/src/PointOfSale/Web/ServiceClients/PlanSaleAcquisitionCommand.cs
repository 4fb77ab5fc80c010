/*
 * Command that plans acquisition for the required sale id; the acquisition kind and the nullable
 * planned date are each wrapped in Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using System.Text.Json.Serialization;

namespace Qualara.PointOfSale.Web.ServiceClients;

public class PlanSaleAcquisitionCommand : ICommand
{
    public Optional<SaleAcquisitionKind> AcquisitionKind { get; set; }

    public Optional<DateTimeOffset?> PlannedAcquisitionDate { get; set; }

    public required int SaleId { get; set; }
}
