/*
 * Holds the criteria for a bulk operation over actors and turns them into two outputs: ApplyTo
 * writes them onto a GetActorsPageRequest, and Describe builds a short summary from localized
 * texts. Both methods look up category, field and price-type names and the actor role in an
 * ActorBulkCatalog passed by the caller. Every text criterion goes through Text, so a blank value
 * counts as unset and any other value is trimmed; IsUnrestricted uses the same rule. ApplyTo sets
 * no request field from the clean-up or price-type criteria; IsIdSetSearch reports when those are
 * present. Clone gives a copy whose lists can be edited without changing the original.
 */
using Qualara.Actors.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.EavFields.Entities;
using Qualara.EBikeConnectClient;
using ExhaustiveMatching;

namespace Qualara.SyncTool.Common.Bulk
{
    /// <summary>The audience of a bulk operation: one search query and its checkbox facets.</summary>
    public sealed class ActorBulkFilter
    {
        /// <summary>
        /// Free search text; after trimming it becomes the request's SearchPattern, and a blank
        /// value sets nothing.
        /// </summary>
        public string? SearchText { get; set; }

        /// <summary>Wildcard patterns from the advanced search.</summary>
        public string? IdentifierPattern { get; set; }

        public string? NamePattern { get; set; }

        public string? EmailPattern { get; set; }

        public string? ZipCodePattern { get; set; }

        public string? CityPattern { get; set; }

        public string? CountryPattern { get; set; }

        /// <summary>
        /// Category ids that ApplyTo resolves to system names through the catalog; an id with no
        /// system name is dropped from the request.
        /// </summary>
        public List<int> CategoryIds { get; set; } = [];

        /// <summary>
        /// Stored as plain ints and cast to PreferredCommunicationKind in ApplyTo and Describe.
        /// </summary>
        public List<int> CommunicationKinds { get; set; } = [];

        /// <summary>EAV extra property to filter by, or <see langword="null"/>.</summary>
        public int? FieldId { get; set; }

        /// <summary>Whether the chosen extra property must have a value or must be empty.</summary>
        public ActorFieldFilterKind FieldFilterKind { get; set; }

        /// <summary>Wildcard filter over the chosen extra property's value, or null with the other kinds.</summary>
        public string? FieldPattern { get; set; }

        /// <summary>
        /// Has no effect when Archived is set: ApplyTo then asks for every enabled state, and
        /// Describe leaves the state out.
        /// </summary>
        public BulkEnableState EnableState { get; set; }

        /// <summary>Consent filter — "all" leaves it out of the request.</summary>
        public BoolFilterOptions Consent { get; set; } = BoolFilterOptions.Both;

        /// <summary>SalesPriceType id to filter by.</summary>
        public int? EffectiveSalesPriceTypeId { get; set; }

        /// <summary>Inverts the price type filter — matches actors whose effective price type is anything else.</summary>
        public bool EffectiveSalesPriceTypeIsNot { get; set; }

        /// <summary>Inactive for at least this many years.</summary>
        public int? InactiveYears { get; set; }

        /// <summary>
        /// ApplyTo always writes this choice, so false asks for non-archived actors rather than
        /// leaving the archive filter out.
        /// </summary>
        public bool Archived { get; set; }

        /// <summary>Zero account balance.</summary>
        public bool ZeroBalance { get; set; }

        /// <summary>Created at least this many years ago.</summary>
        public int? CreatedYears { get; set; }

        /// <summary>Inactive since this date.</summary>
        public DateTime? InactiveSince { get; set; }

        /// <summary>Created before this date.</summary>
        public DateTime? CreatedBefore { get; set; }

        /// <summary>Whether the search needs id-level filters — a clean-up criterion or a price type.</summary>
        public bool IsIdSetSearch => IsCleanup || EffectiveSalesPriceTypeId.HasValue;

        /// <summary>Whether any "clean up stale actors" criterion is set.</summary>
        public bool IsCleanup => InactiveYears.HasValue || CreatedYears.HasValue || InactiveSince.HasValue || CreatedBefore.HasValue || ZeroBalance;

        /// <summary>A deep copy — categories and communication kinds are lists, so a shallow copy would share them.</summary>
        public ActorBulkFilter Clone()
        {
            // Copies the scalar and string properties; the two lists would still be shared until
            // they are replaced below.
            var copy = (ActorBulkFilter)MemberwiseClone();
            copy.CategoryIds = [.. CategoryIds];
            copy.CommunicationKinds = [.. CommunicationKinds];

            return copy;
        }

        /// <summary>
        /// True only when no text, category, communication, consent, field, price-type, archive or
        /// clean-up criterion is set. EnableState is not part of this test.
        /// </summary>
        public bool IsUnrestricted
            => Text(SearchText) is null && Text(IdentifierPattern) is null && Text(NamePattern) is null && Text(EmailPattern) is null && Text(ZipCodePattern) is null && Text(CityPattern) is null && Text(CountryPattern) is null && CategoryIds.Count == 0 && CommunicationKinds.Count == 0 && Consent == BoolFilterOptions.Both && FieldId is null && EffectiveSalesPriceTypeId is null && !Archived && !IsCleanup;

        /// <summary>Folds the search into a page request.</summary>
        /// <param name="request">The request to set the filters on.</param>
        /// <param name="catalog">The role's metadata the selections refer to.</param>
        internal void ApplyTo(GetActorsPageRequest request, ActorBulkCatalog catalog)
        {
            // Written before the other filters and on every call, as Yes or No.
            request.IsArchivedOptions = (Archived ? BoolFilterOptions.Yes : BoolFilterOptions.No).ToOptional();

            // For example, "  smith " becomes "smith", while "   " gives null and leaves
            // SearchPattern untouched.
            var searchText = Text(SearchText);
            if (searchText is not null) request.SearchPattern = searchText.ToOptional();

            var identifierPattern = Text(IdentifierPattern);
            if (identifierPattern is not null) request.IdentifierPattern = identifierPattern.ToOptional();

            var organizationNamePattern = Text(NamePattern);
            if (organizationNamePattern is not null) request.OrganizationNamePattern = organizationNamePattern.ToOptional();

            var emailPattern = Text(EmailPattern);
            if (emailPattern is not null) request.EmailPattern = emailPattern.ToOptional();

            var zipCodePattern = Text(ZipCodePattern);
            if (zipCodePattern is not null) request.ZipCodePattern = zipCodePattern.ToOptional();

            var cityPattern = Text(CityPattern);
            if (cityPattern is not null) request.CityPattern = cityPattern.ToOptional();

            var countryPattern = Text(CountryPattern);
            if (countryPattern is not null) request.CountryPattern = countryPattern.ToOptional();

            if (CategoryIds.Count > 0)
            {
                // A missing system name shows up as null and is filtered out here, so an unknown
                // id narrows nothing.
                IList<string> systemNames = CategoryIds.Select(catalog.CategorySystemName).OfType<string>().ToList();
                // Supplier catalogs filter by creditor categories and every other role filters by
                // debtor categories, each scoped to the catalog's organizational unit.
                if (catalog.Role == ActorRole.Supplier)
                {
                    request.AccountingCreditorCategorySystemNames = systemNames.ToOptional();
                    request.AccountingCreditorCategoryOrganizationalUnitId = catalog.OrganizationalUnitId.ToOptional();
                }
                else
                {
                    request.AccountingDebtorCategorySystemNames = systemNames.ToOptional();
                    request.AccountingDebtorCategoryOrganizationalUnitId = catalog.OrganizationalUnitId.ToOptional();
                }
            }

            // Each stored int is cast to the enum without a range check.
            if (CommunicationKinds.Count > 0) request.PreferredCommunicationKinds = Optional.New<IList<PreferredCommunicationKind>>(CommunicationKinds.Select(it => (PreferredCommunicationKind)it).ToList());

            // Both means "all", so no consent filter is sent.
            if (Consent != BoolFilterOptions.Both) request.IsConsentReceivedOptions = Consent.ToOptional();

            // A field id that the catalog cannot resolve is skipped silently.
            if (FieldId is { } fieldId && catalog.Field(fieldId) is { } field)
            {
                // The default arm covers every kind other than HasValue and HasNoValue; if its
                // pattern is blank it yields null, and no field filter is sent.
                StringFilter? fieldFilter = FieldFilterKind switch
                {
                    ActorFieldFilterKind.HasValue => new StringFilter { Kind = StringFilterKind.HasValue },
                    ActorFieldFilterKind.HasNoValue => new StringFilter { Kind = StringFilterKind.HasNoValue },
                    _ => Text(FieldPattern) is { } pattern ? new StringFilter { Kind = StringFilterKind.Pattern, Pattern = pattern.ToOptional() } : null,
                };

                // The request gets a one-element list holding the chosen field's filter.
                if (fieldFilter is not null) request.EavFilters = Optional.New<IList<EavStringFieldFilter>>([new EavStringFieldFilter { FieldSystemName = field.SystemName, Filter = fieldFilter }]);
            }

            // Archived overrides the chosen state, so archived actors are listed whether they are
            // enabled or not.
            var enableState = Archived ? BulkEnableState.All : EnableState;
            // Enabled also matches NotSupported actors. An undefined BulkEnableState value throws.
            request.EnabledStates = Optional.New<IList<ActorEnabledState>>((enableState switch
            {
                BulkEnableState.Enabled => new List<ActorEnabledState> { ActorEnabledState.Enabled, ActorEnabledState.NotSupported },
                BulkEnableState.Disabled => new List<ActorEnabledState> { ActorEnabledState.Disabled },
                BulkEnableState.All => new List<ActorEnabledState> { ActorEnabledState.Enabled, ActorEnabledState.Disabled, ActorEnabledState.NotSupported },
                _ => throw ExhaustiveMatch.Failed(enableState),
            })!);
        }

        /// <summary>A short description of the selection, its parts joined with <c>·</c>.</summary>
        public string Describe(ActorBulkCatalog catalog, Func<string, string?> text)
        {
            // Parts are added in a fixed order: clean-up criteria, archive, text patterns,
            // categories, field, communication, consent, price type, state.
            List<string> parts = [];

            // A clean-up description is added only when BulkCleanup.Describe returns non-null
            // text.
            if (BulkCleanup.Describe(CreatedYears, CreatedBefore, "BulkDescCreated", text) is { } createdDescription) parts.Add(createdDescription);
            if (BulkCleanup.Describe(InactiveYears, InactiveSince, "BulkDescInactive", text) is { } inactiveDescription) parts.Add(inactiveDescription);
            // The null-forgiving operator assumes that the text lookup knows each key.
            if (ZeroBalance) parts.Add(text("BulkDescZeroBalance")!);

            if (Archived) parts.Add(text("BulkDescArchived")!);

            // The search text is shown trimmed and in quotes, not through a format key.
            if (Text(SearchText) is { } searchText) parts.Add($"\"{searchText}\"");

            if (Text(IdentifierPattern) is { } identifierPattern) parts.Add(string.Format(text("BulkDescNumberFormat")!, identifierPattern));

            if (Text(NamePattern) is { } namePattern) parts.Add(string.Format(text("BulkDescNameFormat")!, namePattern));

            if (Text(EmailPattern) is { } emailPattern) parts.Add(string.Format(text("BulkDescEmailFormat")!, emailPattern));

            if (Text(ZipCodePattern) is { } zipCodePattern) parts.Add(string.Format(text("BulkDescZipFormat")!, zipCodePattern));

            if (Text(CityPattern) is { } cityPattern) parts.Add(string.Format(text("BulkDescCityFormat")!, cityPattern));

            if (Text(CountryPattern) is { } countryPattern) parts.Add(string.Format(text("BulkDescCountryFormat")!, countryPattern));

            // Category ids are shown by their catalog display names, separated by commas.
            if (CategoryIds.Count > 0) parts.Add(string.Format(text("BulkDescCategoryFormat")!, string.Join(", ", CategoryIds.Select(catalog.CategoryName))));

            if (FieldId is { } fieldId)
            {
                // The pattern arm shows FieldPattern exactly as stored, untrimmed, even when it is
                // blank.
                parts.Add(FieldFilterKind switch
                {
                    ActorFieldFilterKind.HasValue => string.Format(text("BulkDescFieldHasValueFormat")!, catalog.FieldName(fieldId)),
                    ActorFieldFilterKind.HasNoValue => string.Format(text("BulkDescFieldHasNoValueFormat")!, catalog.FieldName(fieldId)),
                    _ => $"{catalog.FieldName(fieldId)} ~ {FieldPattern}",
                });
            }

            // The text key is built from the enum name, so kind k looks up "BulkCommunication_"
            // followed by the name of (PreferredCommunicationKind)k.
            if (CommunicationKinds.Count > 0) parts.Add(string.Format(text("BulkDescCommunicationFormat")!, string.Join(", ", CommunicationKinds.Select(it => text("BulkCommunication_" + (PreferredCommunicationKind)it)))));

            if (Consent != BoolFilterOptions.Both) parts.Add(text(Consent == BoolFilterOptions.Yes ? "BulkConsentYes" : "BulkConsentNo")!);

            // EffectiveSalesPriceTypeIsNot picks the negated wording; the name of the type comes
            // from the catalog.
            if (EffectiveSalesPriceTypeId is { } typeId) parts.Add(string.Format(text(EffectiveSalesPriceTypeIsNot ? "BulkDescPriceTypeIsNotFormat" : "BulkDescPriceTypeIsFormat")!, catalog.SalesPriceTypeName(typeId, text)));

            // The state is described only when Archived is off, which matches how ApplyTo ignores
            // it for archived searches.
            if (!Archived) parts.Add(text(EnableState switch
            {
                BulkEnableState.Enabled => "BulkDescEnabled",
                BulkEnableState.Disabled => "BulkDescDisabled",
                _ => "BulkDescAllStates",
            })!);

            // Two parts "A" and "B" give "A · B"; no parts give an empty string.
            return string.Join(" · ", parts);
        }

        /// <summary>
        /// Shared normalizer: null, empty or whitespace gives null, and anything else is trimmed.
        /// </summary>
        private static string? Text(string? value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();
    }
}
