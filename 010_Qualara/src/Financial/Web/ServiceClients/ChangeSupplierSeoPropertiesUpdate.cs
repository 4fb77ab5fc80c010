/*
 * Updates the description, keywords and title of a SupplierSeoProperties model, each as an
 * Optional string, with no member required.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;

namespace Qualara.Financial.Web.ServiceClients
{
    public class ChangeSupplierSeoPropertiesUpdate : IModelUpdateContract<SupplierSeoProperties>
    {
        public Optional<string> Description { get; set; }

        public Optional<string> Keywords { get; set; }

        public Optional<string> Title { get; set; }
    }
}
