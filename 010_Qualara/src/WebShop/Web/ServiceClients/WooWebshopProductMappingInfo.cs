/*
 * Describes how one product maps to a webshop, with category mappings, nullable mapping and Woo
 * ids, and the time of the last sync to Woo.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;

namespace Qualara.WebShop.Web.ServiceClients
{
    public class WooWebshopProductMappingInfo
    {
        #region Properties

        public required List<WebshopCategoryMappingInfo> CategoryMappings { get; set; }

        public DateTimeOffset? LastSyncToWooAt { get; set; }

        public int? MappingId { get; set; }

        public int WebshopId { get; set; }

        public int? WooId { get; set; }

        #endregion
    }
}
