using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Inventory.Web.ServiceClients
{
	/// <summary>
	/// This commands adds a new product, setting its properties by mapping the shadow product and its shadow categories and suppliers
	/// onto internal (actual) categories and suppliers.
	/// </summary>
    public class ImportShadowProductCommand : ICommandWithResult<ImportShadowProductResult>
	{
		/// <summary>
		/// Mappings between shadow categories and actual categories.
		/// </summary>
        public required System.Collections.Generic.IList<ShadowEntityImportMapping> ShadowCategoryMappings { get; set; }

		/// <summary>
		/// The source shadow product's ID.
		/// </summary>
        public required int ShadowProductId { get; set; }

        /// <summary>
		/// Mappings between shadow suppliers and actual suppliers.
		/// </summary>
        public required System.Collections.Generic.IList<ShadowEntityImportMapping> ShadowSupplierMappings { get; set; }
	}
}
