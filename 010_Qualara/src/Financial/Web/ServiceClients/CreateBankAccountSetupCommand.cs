/*
 * Command to create a bank account setup, returning a CreateResult. The bank name, draft
 * identifier and export mode are required, and the file export settings are optional.
 */
using System.Collections.Generic;

using Qualara.Core.Contract.Api.Commands;

using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Response;
using Qualara.Core.Contract.Api.Response.Result;


#nullable enable

namespace Qualara.Financial.Web.ServiceClients
{
    public class CreateBankAccountSetupCommand :  ICommandWithResult<CreateResult>
    {
        public required string BankName { get; set; }

        public required string DraftIdentifier { get; set; }

        public required BankExportMode ExportMode { get; set; }

        public Optional<BankAccountFileExportSettingsSource> FileExportSettings { get; set; }

        public List<IModelUpdateContract<BankAccountSetup>> ModelUpdates { get; set; } = new List<IModelUpdateContract<BankAccountSetup>>();

        /// <summary>
        /// Must be assigned in every initializer, though null is an allowed value.
        /// </summary>
        public required int? OrganizationalUnitId { get; set; }
    }
}
