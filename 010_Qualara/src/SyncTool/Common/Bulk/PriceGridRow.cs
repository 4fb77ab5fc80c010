using System;
using System.Linq;
using Qualara.Inventory.Web.ServiceClients;
using ExhaustiveMatching;

namespace Qualara.SyncTool.Common.Bulk
{
    /// <summary>
    /// One article row in the price editing grid.
    /// </summary>
    public sealed class PriceGridRow
    {
        //
        // ---------------  Loaded values (current prices) ---------------

        /// <summary>Aggregate, variant or instance.</summary>
        public required PriceRowKind Kind { get; init; }

        /// <summary>The aggregate's id.</summary>
        public required int ProductId { get; init; }

        /// <summary>The variant's id, or null for aggregate rows.</summary>
        public int? VariantId { get; init; }

        /// <summary>The instance's id, or null for aggregate/variant rows.</summary>
        public int? InstanceId { get; init; }

        public required string ProductIdentifier { get; init; }

        public string? VariantIdentifier { get; init; }

        public string? InstanceIdentifier { get; init; }

        public required string DisplayName { get; init; }

        /// <summary>The organizational unit responsible for the article.</summary>
        public int? OrganizationalUnitId { get; init; }

        /// <summary>The standard price list's type.</summary>
        public int? StandardTypeId { get; init; }

        public decimal? Standard { get; private set; }

        public decimal? Interval { get; private set; }

        /// <summary>The interval-applicable flag.</summary>
        public bool? IntervalApplicable { get; private set; }

        /// <summary>The effective prices come from the product prices (the variant's own override isn't set).</summary>
        public bool UsesProductPrices { get; private set; }

        public decimal? Cost { get; private set; }

        public decimal? Fifo { get; private set; }

        /// <summary>Cost is maintained automatically and shown read-only.</summary>
        public bool CostIsAutoUpdated { get; private set; }

        public decimal? VatRate { get; private set; }

        public decimal? Compare { get; private set; }

        public InventorySoldCountsSnapshot? Sold { get; private set; }

        /// <summary>
        /// Sets the saved prices in place and returns the same row so loading can chain it with
        /// WithFacts.
        /// </summary>
        public PriceGridRow WithCurrent( decimal? standard, decimal? interval, bool? intervalApplicable,
                                         bool usesProductPrices = false )
        {
            this.Standard = standard;
            this.Interval = interval;
            this.IntervalApplicable = intervalApplicable;
            this.UsesProductPrices = usesProductPrices;

            return this;
        }

        /// <summary>
        /// Sets cost, VAT, comparison price and sold counts in place; returns the same row for
        /// chaining.
        /// </summary>
        public PriceGridRow WithFacts( decimal? cost, decimal? fifo, bool costIsAutoUpdated, decimal? vatRate,
                                       decimal? compare, InventorySoldCountsSnapshot? sold )
        {
            this.Cost = cost;
            this.Fifo = fifo;
            this.CostIsAutoUpdated = costIsAutoUpdated;
            this.VatRate = vatRate;
            this.Compare = compare;
            this.Sold = sold;

            return this;
        }

        //
        // ---------------  Edits ---------------

        public decimal? NewStandard { get; set; }

        public decimal? NewInterval { get; set; }

        public bool? NewIntervalApplicable { get; set; }

        public decimal? NewCost { get; set; }

        //
        // ---------------  Apply results ---------------

        public BulkOutcome? Outcome { get; set; }

        public string? Message { get; set; }

        /// <summary>
        /// The edit wins when present; otherwise the saved value shows through.
        /// </summary>
        public decimal? EffectiveStandard => this.NewStandard ?? this.Standard;

        public decimal? EffectiveInterval  => this.NewInterval ?? this.Interval;

        public bool? EffectiveIntervalApplicable => this.NewIntervalApplicable ?? this.IntervalApplicable;

        public decimal? EffectiveCost => this.NewCost ?? this.Cost;

        /// <summary>
        /// Cost isn't editable on instances nor on auto-updated rows.
        /// </summary>
        public bool CanEditCost => this.Kind != PriceRowKind.Instance && !this.CostIsAutoUpdated;

        /// <summary>
        /// A null edit means "no edit", so clearing a price can't be expressed as a change.
        /// </summary>
        public bool StandardChanges => this.NewStandard is { } s && s != this.Standard;

        public bool IntervalChanges => this.NewInterval is { } i && i != this.Interval;

        /// <summary>
        /// A missing saved flag counts as false, so entering false on a row with no flag is not a
        /// change.
        /// </summary>
        public bool ApplicableChanges => this.NewIntervalApplicable is { } f && f != (this.IntervalApplicable ?? false);

        /// <summary>
        /// Edits on a row that may not edit cost are ignored here, even if NewCost was set.
        /// </summary>
        public bool CostChanges => this.CanEditCost && this.NewCost is { } c && c != this.Cost;

        public bool Changes => this.StandardChanges || this.IntervalChanges || this.ApplicableChanges || this.CostChanges;

        /// <summary>The most specific identifier of the row.</summary>
        public string Identifier => this.InstanceIdentifier ?? this.VariantIdentifier ?? this.ProductIdentifier;

        /// <summary>
        /// The cost for the given cost basis.
        /// </summary>
        public decimal? CostFor( CostBasis basis ) => basis switch
        {
            CostBasis.Standard       => this.EffectiveCost,
            CostBasis.Fifo           => this.Fifo,
            CostBasis.FifoElseStandard => this.Fifo ?? this.EffectiveCost,
            _ => throw ExhaustiveMatch.Failed( basis ),
        };

        /// <summary>
        /// The cost margins are computed on: the editable cost where the row may edit it, otherwise the cost of the basis.
        /// </summary>
        public decimal? MarginCost( CostBasis basis ) => this.CanEditCost ? this.EffectiveCost : this.CostFor( basis );

        /// <summary>
        /// The price without its VAT; the price itself when no VAT rate is known.
        /// </summary>
        public decimal? Net( decimal? priceInclVat )
        {
            if ( priceInclVat is not { } gross )
                return null;

            // A missing or zero rate leaves the price as is, so rows without VAT still compute
            // margins. With rate 25, a gross of 125 gives 125 / 1.25 = 100 net.
            return this.VatRate is not { } rate || rate == 0m
                   ? gross
                   : gross / (1m + rate / 100m);
        }

        /// <summary>The price with VAT for a net price.</summary>
        public decimal? Gross( decimal? net )
        {
            if ( net is not { } n )
                return null;

            // The inverse of Net for the same rate: net 100 at rate 25 gives 100 · 1.25 = 125.
            return this.VatRate is not { } rate || rate == 0m
                   ? n
                   : n * (1m + rate / 100m);
        }

        /// <summary>The standard net price.</summary>
        public decimal? NetStandard => this.Net( this.EffectiveStandard );

        /// <summary>
        /// (net − cost) / net·100, rounded to 0.1.
        /// </summary>
        public decimal? MarginPercent( decimal? priceInclVat, CostBasis basis ) =>
             this.Net( priceInclVat )      is not { } net  || this.MarginCost( basis ) is not { } cost
             ? null
             : net == 0m
               ? null
               : Math.Round( (net - cost) * 100m / net, 1, MidpointRounding.AwayFromZero );

        /// <summary>net − cost, rounded to 0.01.</summary>
        public decimal? MarginAmount( CostBasis basis ) =>
             this.NetStandard    is not { } net  || this.MarginCost( basis ) is not { } cost
             ? null
             : Math.Round( net - cost, 2, MidpointRounding.AwayFromZero );

        /// <summary>(net − cost) / cost·100, rounded to 0.1.</summary>
        public decimal? MarkupPercent( CostBasis basis ) =>
             this.NetStandard    is not { } net  || this.MarginCost( basis ) is not { } cost
             ? null
             : cost == 0m
               ? null
               : Math.Round( (net - cost) * 100m / cost, 1, MidpointRounding.AwayFromZero );

        /// <summary>
        /// <see cref="MarginAmount"/> on the <b>saved</b> price and cost.
        /// </summary>
        public decimal? MarginAmountBefore( CostBasis basis ) =>
             this.Net( this.Standard ) is not { } net  || (this.CanEditCost ? this.Cost : this.CostFor( basis )) is not { } cost
             ? null
             : Math.Round( net - cost, 2, MidpointRounding.AwayFromZero );

        /// <summary>
        /// <see cref="MarginPercent"/> on the <b>saved</b> price and cost.
        /// </summary>
        public decimal? MarginPercentBefore( CostBasis basis ) =>
             this.Net( this.Standard ) is not { } net  || net == 0m || (this.CanEditCost ? this.Cost : this.CostFor( basis )) is not { } cost
             ? null
             : Math.Round( (net - cost) * 100m / net, 1, MidpointRounding.AwayFromZero );

        //
        // ---------------  Mode conversion ---------------

        /// <summary>
        /// Converts an entered value into a new price with VAT (or a new cost), rounded to 2 decimals.
        /// <c>false</c> when the value can't be applied.
        /// </summary>
        public bool SetFrom( PriceField field, decimal value, CostBasis basis )
        {
            if ( field == PriceField.Cost )
            {
                //  The cost is edited as typed — it is already a money amount in the unit's currency.

                if ( !this.CanEditCost  || value < 0m )
                    return false;

                // A negative cost or a row that may not edit cost was rejected above, so only
                // amounts of zero or more are stored.
                this.NewCost = Math.Round( value, 2, MidpointRounding.AwayFromZero );
                return true;
            }

            //  The other fields are converted on the net price; the stored price is its VAT-inclusive version.

            if ( this.Kind != PriceRowKind.Instance && this.StandardTypeId is null )
                return false;

            // Each mode solves for the net price, then adds VAT. With cost 40 and VAT 25: margin
            // 20% gives 40 / 0.8 = 50 net, 62.50 gross; markup 25% gives 40 · 1.25 = 50 net, 62.50
            // gross; margin amount 10 gives 50 net, 62.50 gross. A margin of 100% or more has no
            // price and yields null, and a missing cost makes every cost-based mode null.
            decimal? gross = field switch
            {
                PriceField.Gross         => value,
                PriceField.Net           => this.Gross( value ),
                PriceField.MarginAmount  => this.Gross( this.MarginCost( basis ) + value ),
                PriceField.MarginPercent => value < 100m ? this.Gross( this.MarginCost( basis ) / (1m - value / 100m) ) : null,
                PriceField.Markup        => this.Gross( this.MarginCost( basis ) * (1m + value / 100m) ),
                _ => null,
            };

            // Null covers an unknown field, a missing cost and a margin of 100% or more; a
            // negative result comes from a negative net, amount or markup below −100%.
            if ( gross is not { } d || d < 0m )
                return false;

            this.NewStandard = Math.Round( d, 2, MidpointRounding.AwayFromZero );
            return true;
        }

        //
        // ---------------  Sold counts ---------------

        /// <summary>The value of one sold-count column, null without a snapshot.</summary>
        public decimal? SoldCount( SoldColumn column ) => this.Sold is { } s
                                                          ? column switch
                                                          {
                                                              SoldColumn.CurrentYear      => s.CurrentYearSoldCount,
                                                              SoldColumn.PreviousYear     => s.PreviousYearSoldCount,
                                                              SoldColumn.YearBeforePrevious => s.YearBeforePreviousSoldCount,
                                                              SoldColumn.Last30Days       => s.Last30DaysSoldCount,
                                                              SoldColumn.Last3Months      => s.Last3MonthsSoldCount,
                                                              SoldColumn.Last6Months      => s.Last6MonthsSoldCount,
                                                              _ => throw ExhaustiveMatch.Failed( column ),
                                                          }
                                                          : null;

        //
        // ---------------  Compare filter ---------------

        public bool Matches( CompareFilter filter )
        {
            // All keeps every row, including those without prices.
            if ( filter == CompareFilter.All )
                return true;

            // A row without a price or a comparison price drops out of every filter except All.
            if ( this.EffectiveStandard is not { } standard || this.Compare is not { } compare )
                return false;

            return filter switch
            {
                CompareFilter.Higher   => standard > compare,
                CompareFilter.Lower    => standard < compare,
                CompareFilter.Equal    => standard == compare,
                CompareFilter.Different => standard != compare,
                _ => true,
            };
        }

        //
        // ---------------  Reset after a successful apply ---------------

        /// <summary>
        /// After a successful apply, the row's edits become its committed values.
        /// </summary>
        public void Commit()
        {
            // This has to be read before the edits are folded into the saved values, because after
            // that the change checks compare a value with itself and come out false.
            bool tiesToProductPrices = this.Kind == PriceRowKind.Variant && (this.StandardChanges || this.IntervalChanges || this.ApplicableChanges);

            this.Standard = this.EffectiveStandard;
            this.Interval = this.EffectiveInterval;

            // Cost stays untouched where it isn't editable, so an auto-updated or instance cost is
            // never overwritten by a stray edit.
            if ( this.CanEditCost )
                this.Cost = this.EffectiveCost;

            //  Committing an interval without a flag state makes it effective.
            if ( this.Kind != PriceRowKind.Instance && this.Interval is not null )
                this.IntervalApplicable = this.EffectiveIntervalApplicable ?? true;

            // Saving the variant's own price, interval or flag stops it following the product
            // prices.
            if ( tiesToProductPrices )
                this.UsesProductPrices = false;

            // Must run last: the Effective values above read the edits.
            this.ResetEdits();
        }

        /// <summary>
        /// Only the edits are cleared; saved values and the apply outcome stay.
        /// </summary>
        public void ResetEdits()
        {
            this.NewStandard = null;
            this.NewInterval = null;
            this.NewIntervalApplicable = null;
            this.NewCost = null;
        }
    }

    /// <summary>Thrown when more price lines are read than the grid may carry.</summary>
    public sealed class PriceGridTooLargeException : System.InvalidOperationException
    {
        public PriceGridTooLargeException() : base( "Over 20000 price lines." ) { }
    }
}
