/*
 * Holds per-gift-card result items of an amount update; the list starts empty, not null.
 */
using System.Collections.Generic;

namespace Qualara.Financial.Web.ServiceClients
{
    public class UpdateGiftCardAmountsResult
    {

        public IList<UpdateGiftCardsAmountResultItem> Items { get; set; }

        public UpdateGiftCardAmountsResult()
        {
            Items = new List<UpdateGiftCardsAmountResultItem>();
        }
    }
}
