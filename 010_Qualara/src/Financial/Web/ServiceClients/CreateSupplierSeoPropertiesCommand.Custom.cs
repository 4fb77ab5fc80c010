/*
 * Request for creating SEO properties for a supplier actor, with an int result. SeoKeywords and
 * SupplierActorId are required, while SeoTitle and SeoDescription are Optional.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public partial class CreateSupplierSeoPropertiesCommand : ICommandWithResult<int>
    {
        public List<IModelUpdateContract<SupplierSeoProperties>> ModelUpdates { get; set; }

        public Optional<string> SeoDescription { get; set; }

        public required string SeoKeywords { get; set; }

        public Optional<string> SeoTitle { get; set; }

        public required int SupplierActorId { get; set; }

        public CreateSupplierSeoPropertiesCommand()
        {
            // ModelUpdates starts empty, so updates can be appended directly.
            ModelUpdates = new List<IModelUpdateContract<SupplierSeoProperties>>();
        }
    }
}
