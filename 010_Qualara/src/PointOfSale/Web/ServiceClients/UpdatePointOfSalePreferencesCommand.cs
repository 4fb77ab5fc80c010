/*
 * Command with a Unit result in which every member is Optional: a level id, two shop info texts
 * and five image ids. Each image id wraps a nullable int, so null is itself a value a caller can
 * supply.
 */
using Qualara.ApplicationBuilder.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Batching;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Response.Result;

namespace Qualara.PointOfSale.Web.ServiceClients
{
    public class UpdatePointOfSalePreferencesCommand : ICommandWithResult<Unit>
    {
        public Optional<int?> AppSpinnerImageId { get; set; }

        public Optional<LevelId> LevelId { get; set; }

        public Optional<int?> LogoImageId { get; set; }

        public Optional<int?> NewQuoteLogoImageId { get; set; }

        public Optional<int?> NewSalesOrderLogoImageId { get; set; }

        public Optional<int?> SalesOrderLogoImageId { get; set; }

        public Optional<string> ShopInfoBottom { get; set; }

        public Optional<string> ShopInfoTop { get; set; }
    }
}
