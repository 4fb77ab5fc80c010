/*
 * Extends the shared modification record with an optional delivery address plan, which stays null
 * until code assigns it.
 */
using Qualara.Core.Contract.Api.Response;
using Qualara.SyncTool.Sync.BaseClasses;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Qualara.SyncTool.Actions.CustomerDeliveryAddressesImportAction
{
    public class CustomerDeliveryAddressesModificationInfo : BaseModificationInfo
    {
        public DeliveryAddressPlan? Plan { get; set; }
    }
}
