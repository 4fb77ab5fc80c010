/*
 * Lookup request implementing ILookupRequest, with a required Pattern and MaxOptions and Optional
 * filters for disabled items, cash-register-hidden items, shadow items, instance support, kinds
 * and excluded ids.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Requests;
using System.Collections.Generic;

namespace Qualara.Inventory.Web.ServiceClients
{
    public class LookupInventoryRequest : ILookupRequest
    {
        public Optional<bool> ExcludeDisabled { get; set; }
        public Optional<bool> ExcludeHiddenInCashRegister { get; set; }
        public Optional<bool> ExcludeThatNotSupportInstances { get; set; }
        public Optional<List<int>> IdsToExclude { get; set; }
        /// <summary>
        /// IgnoreIncludedInSearch and UseAdditionalDisplayNameSearch are separate Optional flags
        /// whose effect is decided by the code that handles the request.
        /// </summary>
        public Optional<bool> IgnoreIncludedInSearch { get; set; }
        public Optional<bool> IncludeProductInstances { get; set; }
        public Optional<bool> IncludeShadow { get; set; }
        public Optional<List<ProductKind>> Kinds { get; set; }
        public required int MaxOptions { get; set; }
        public required string Pattern { get; set; }
        public Optional<bool> UseAdditionalDisplayNameSearch { get; set; }
    }
}
