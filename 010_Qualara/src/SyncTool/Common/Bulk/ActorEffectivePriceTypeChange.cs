using Qualara.Accounting.Web.ServiceClients;
using Qualara.Core.Contract.Api;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.SyncTool.Common.Bulk
{
    /// <summary>
    /// How the customer's price type is reached by a change, evaluated per row against that row's
    /// current state, as proposed by <see cref="ActorEffectivePriceTypeChange.StepFor"/>.
    /// </summary>
    public enum EffectivePriceTypeStep
    {
        /// <summary>The price type in effect is already the chosen one.</summary>
        Unchanged,

        /// <summary>The actor's own price type goes and the customer category's applies instead.</summary>
        InheritFromCategory,

        /// <summary>The chosen type is written on the actor itself, overriding the category.</summary>
        OwnValue
    }

    /// <summary>
    /// Sets the default customer sales price type, for customer actors only.
    ///
    /// Where the actor's category already gives the chosen type, the actor inherits it from the
    /// category instead of holding an own value. The step for each row is decided when planning and
    /// reused when applying, so the preview and the applied change agree.
    /// </summary>
    public sealed class ActorEffectivePriceTypeChange : ActorBulkChange
    {
        /// <summary>
        /// Both null and 0 mean that no price type is wanted. Only null fails validation, because 0
        /// is accepted as an explicit "none".
        /// </summary>
        public int? SalesPriceTypeId { get; set; }

        public override bool IsPerOrgUnit => true;

        /// <summary>Decides, per row, how the chosen price type is reached.</summary>
        public static EffectivePriceTypeStep StepFor(int? effective, int? categoryPriceType, int? wanted)
            => effective == wanted
                ? EffectivePriceTypeStep.Unchanged
                : categoryPriceType == wanted
                    ? EffectivePriceTypeStep.InheritFromCategory
                    : EffectivePriceTypeStep.OwnValue;

        // Null, or 0 for no price type, means none is wanted.
        int? Wanted
            => SalesPriceTypeId is int id && id != 0 ? id : (int?)null;

        public override string Describe(ActorBulkCatalog catalog, System.Func<string, string> text)
            => SalesPriceTypeId is int id
                ? string.Format(text("BulkChangeEffectivePriceTypeFormat"), catalog.SalesPriceTypeName(id, text))
                : string.Empty;

        public override string Validate(ActorBulkCatalog catalog, System.Func<string, string> text)
        {
            // The price type lives only on the debtor command, so the change is rejected for any
            // other role.
            if (catalog.Role != ActorRole.Customer)
            {
                return text("BulkChangePriceTypeCustomersOnly");
            }
            return SalesPriceTypeId is int id && (id == 0 || catalog.SalesPriceTypes.Any(it => it.Id == id))
                ? null
                : text("BulkChangeEffectivePriceTypeNone");
        }

        /// <summary>
        /// These steps are filled by Plan and read by ApplyOne. The instance must be planned before
        /// it is applied so the preview matches what is written.
        /// </summary>
        readonly Dictionary<int, EffectivePriceTypeStep> _steps = new Dictionary<int, EffectivePriceTypeStep>();

        public override IReadOnlyList<BulkPlanItem> Plan(ActorBulkClient client, ActorBulkCatalog catalog,
            IReadOnlyList<ActorRow> rows, System.Func<string, string> text, System.Threading.CancellationToken cancellationToken)
        {
            var ids = rows.Select(it => it.Id).ToList();
            // The price type currently in effect, as resolved on the server.
            var effective = client.ReadEffectiveSalesPriceTypes(ids, cancellationToken);
            // Overrides are only used for the "before" label, to show whether the current type is
            // inherited or held by the actor itself.
            var overrides = client.ReadOverrides(ids, cancellationToken);
            var preference = ActorPreferences.For(ActorRole.Customer).First(it => it.Key == "DefaultSalesPriceType");
            var wanted = Wanted;
            // Cleared so that steps from an earlier plan of other rows cannot leak into this
            // apply.
            _steps.Clear();
            return rows
                .Select(row =>
                {
                    // An actor missing from the effective result reads as null, meaning no price
                    // type. It is then unchanged only if none is wanted.
                    var current = effective.GetValueOrDefault(row.Id);
                    var (inherited, _) = preference.Read(overrides.TryGetValue(row.Id, out var record) ? record : null);
                    // For example, if effective is 3, the category gives 5 and 5 is wanted, the
                    // step is InheritFromCategory. If the category gave 3 and 7 were wanted, the
                    // step would be OwnValue.
                    var step = StepFor(current, catalog.CategorySalesPriceType(row.CategorySystemName), wanted);
                    _steps[row.Id] = step;
                    var before = string.Format(text(inherited ? "BulkPriceTypeInheritedFormat" : "BulkPriceTypeOwnFormat"),
                        catalog.SalesPriceTypeName(current, text));
                    var after = step switch
                    {
                        EffectivePriceTypeStep.Unchanged => before,
                        EffectivePriceTypeStep.InheritFromCategory => string.Format(text("BulkPriceTypeInheritedFormat"),
                            catalog.SalesPriceTypeName(wanted, text)),
                        _ => string.Format(text("BulkPriceTypeOwnFormat"), catalog.SalesPriceTypeName(wanted, text))
                    };
                    return new BulkPlanItem(row, step != EffectivePriceTypeStep.Unchanged, before, after);
                })
                .ToList();
        }

        protected override string ApplyOne(ActorBulkClient client, ActorBulkCatalog catalog, ActorRow row)
        {
            var wanted = Wanted;
            // A row that was not planned gets no Unchanged check. It is written anyway, inheriting
            // only if its category already gives the wanted type.
            var step = _steps.TryGetValue(row.Id, out var planned)
                ? planned
                : (catalog.CategorySalesPriceType(row.CategorySystemName) == wanted
                    ? EffectivePriceTypeStep.InheritFromCategory : EffectivePriceTypeStep.OwnValue);
            if (step == EffectivePriceTypeStep.Unchanged)
            {
                return null;
            }
            var inherit = step == EffectivePriceTypeStep.InheritFromCategory;
            // Creditor commands are left as they are. Validate has already limited this change to
            // customers.
            return client.UpdateCategoryRecord(row.Id, command =>
            {
                if (command is UpdateActorsDebtorCategoryCommand debtor)
                {
                    // When inheriting, the id is sent as null so the category's type takes effect.
                    // When wanted is null for an own value, the result is explicitly no price
                    // type.
                    debtor.DefaultSalesPriceType = Optional.New(new DefaultSalesPriceTypeIdOverrideMode
                    {
                        InheritFromCategory = inherit,
                        DefaultSalesPriceTypeId = inherit ? (int?)null : wanted
                    });
                }
            });
        }
    }
}
