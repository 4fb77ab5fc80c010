/*
 * Command applying creditor category settings to several actors within one organizational unit.
 * Only ActorIds and OrganizationalUnitId are required; every other member is an Optional wrapping
 * either an override type or the category system name.
 */
using System.Collections.Generic;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Api.Requests;

namespace Qualara.Accounting.Web.ServiceClients;

public class UpdateActorsCreditorCategoryCommand : ICommand
{
    /// <summary>
    /// Required, so an object initializer must set it, though an empty list still compiles.
    /// </summary>
    public required List<int> ActorIds { get; set; }

    public Optional<BankPaymentKindOverrideMode> BankPaymentKind { get; set; }

    public Optional<string> CreditorCategorySystemName { get; set; }

    public Optional<CurrencyOverrideMode> Currency { get; set; }

    public Optional<EntityIdOverride> DefaultDraftEntryAccount { get; set; }

    public Optional<DescriptionOverride> DefaultDraftEntryDescription { get; set; }

    public Optional<DefaultOrganizationalUnitOverride> DefaultOrganizationalUnit { get; set; }

    public Optional<DefaultOtherPayerOverride> DefaultOtherPayer { get; set; }

    public Optional<DefaultVatTypeOverrideMode> DefaultVatType { get; set; }

    public Optional<CreditorDiscountAccountOverrideMode> DiscountAccount { get; set; }

    public required int OrganizationalUnitId { get; set; }

    public Optional<PaymentTermOverrideMode> PaymentTerm { get; set; }
}
