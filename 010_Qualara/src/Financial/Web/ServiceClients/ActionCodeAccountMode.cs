namespace Qualara.Financial.Web.ServiceClients
{
    /// <summary>
    /// The values are stored by number from 1 upward, so new modes go at the end to keep existing
    /// values valid.
    /// </summary>
    public enum ActionCodeAccountMode
    {
        /// <summary>
        ///     Wenn die Eigenschaft <see cref="P:Qualara.Financial.Web.ServiceClients.ActionCode.UseInManufacturerCustomerSettings" />
        ///     auf <c>true</c> gesetzt ist, wird automatisch das Konto aktualisiert.
        ///     Verwendet wenn der Produkt an Seriennummer gebunden ist.
        /// </summary>
        UseInstanceManufacturerAccount = 1,

        /// <summary>
        ///     Ein Sachbearbeiter entscheidet welches Konto ausgewählt werden soll.
        /// </summary>
        UseSelectedAccount,

        /// <summary>
        ///     Wenn die Eigenschaft <see cref="P:Qualara.Financial.Web.ServiceClients.ActionCode.UseInManufacturerCustomerSettings" /> 
        ///     auf <c>true</c> gesetzt ist, wird automatisch das Konto aktualisiert. 
        ///     Verwendet wenn der Produkt keine Seriennummer hat.
        /// </summary>
        UseItemManufacturerAccount,

        /// <summary>
        ///     Kontierung von der MFA-Nr. zur <see cref="P:Qualara.Financial.Web.ServiceClients.ActionCode.InstanceCostAccountId" />.
        /// </summary>
        CostRelatedInstance,

        /// <summary>
        ///     Kontierung von der <see cref="P:Qualara.Financial.Web.ServiceClients.ActionCode.InstanceCostAccountId" /> 
        ///     zur Aktionscode ausgewähltem Konto.
        /// </summary>
        CostSelectedInstance,

        /// <summary>
        ///     Kontierung von der MFA-Nr. zur 
        ///     <see cref="P:Qualara.Financial.Web.ServiceClients.ActionCode.UsedAccountId" />.
        /// </summary>
        PartSaleSelectedInstance,

        /// <summary>
        ///     Kontierung von der MFA-Nr. zur   
        ///     <see cref="P:Qualara.Financial.Web.ServiceClients.ActionCode.ClaimAccountId" />.
        /// </summary>
        Claim
    }
}
