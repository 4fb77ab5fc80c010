/*
 * Carries actor import settings on top of the base import options; PrepareSync fills some of them
 * from the step settings.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.Actions.BaseActorImportAction {
    public class BaseActorImportOptions : BaseImportOptions
    {
        public bool AllowCreateCatalogValues { get; set; }
        
        public string Role { get; set; }
        
        public string IdentifierField { get; set; }

        /// <summary>
        /// One entry per mapped EAV field, holding that mapping's AllowUpdate flag.
        /// </summary>
        public Dictionary<EavField, bool> CustomerFieldsAllowUpdate = new Dictionary<EavField, bool>();

    }
}
