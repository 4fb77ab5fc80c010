using System.Globalization;
using Qualara.Inventory.Web.ServiceClients;
using Qualara.PointOfSale.OfflinePos.App.Online;
using Qualara.PointOfSale.OfflinePos.Store;

namespace Qualara.PointOfSale.OfflinePos.App.Components;

/// <summary>One attribute value being edited, and the form of named row that carries it onward.
/// The five value fields mirror <see cref="AttributeRow"/>'s; which one matters is decided by
/// <see cref="Kind"/>.</summary>
public sealed class AttributeEdit
{
    /// <summary>The form of row this edit started as — name, kind, group, options and DMR
    /// parameter are kept as they were, only the values the operator changed are re-assigned.</summary>
    public AttributeEdit(AttributeRow row)
    {
        this.Row = row;

        this.Text = row.Text;
        this.Number = row.Number;
        this.Date = row.Date;
        this.Flag = row.Flag;
        this.OptionId = row.OptionId;
    }

    public AttributeRow Row { get; }

    public string Name => this.Row.Name;

    public ProductAttributeKind Kind => this.Row.Kind;

    public IReadOnlyList<NamedItem> Options => this.Row.Options;

    public string? Group => this.Row.Group;

    public DmrFieldKind? Dmr => this.Row.Dmr;

    public string? Text { get; set; }

    public decimal? Number { get; set; }

    public DateTime? Date { get; set; }

    public bool? Flag { get; set; }

    public int? OptionId { get; set; }

    /// <summary>The row to hand back — the one this edit started as, with the values the operator
    /// left showing.</summary>
    public AttributeRow ToRow() => this.Row with
    {
        Text = this.Text,
        Number = this.Number,
        Date = this.Date,
        Flag = this.Flag,
        OptionId = this.OptionId,
    };

    /// <summary>Put what the last reading of the vehicle said into the form's own shape, given
    /// the shape of the value. What does not fit the shape is left as it was.</summary>
    public void Fill(object? value)
    {
        string t = DmrVehicles.Text(value);
        decimal d;
        DateTime when;
        bool flag;
        switch (this.Kind)
        {
            case ProductAttributeKind.String:
            case ProductAttributeKind.Memo:
            case ProductAttributeKind.Url:
                // Text kinds always take the text, so a null or empty reading overwrites what the
                // operator had.
                this.Text = t;
                break;

            case ProductAttributeKind.Decimal:
            case ProductAttributeKind.Int:
                if (value is IConvertible && value is not string && value is not bool && value is not DateTime)
                {
                    // Any numeric value other than a string, bool or date is converted as is, with
                    // invariant culture; a value out of decimal range makes this throw rather than
                    // fall back to parsing.
                    this.Number = Convert.ToDecimal(value, CultureInfo.InvariantCulture);
                }
                else if (decimal.TryParse(t, NumberStyles.Number, CultureInfo.CurrentCulture, out d))
                {
                    this.Number = d;
                }
                break;

            case ProductAttributeKind.Date:
                if (value is DateTime asDate)
                {
                    this.Date = asDate;
                }
                else if (DateTime.TryParse(t, CultureInfo.CurrentCulture, DateTimeStyles.None, out when))
                {
                    // Parsed text keeps only the day part, while a DateTime value passed in keeps
                    // its time of day.
                    this.Date = when.Date;
                }
                break;

            case ProductAttributeKind.Boolean:
                // Text that bool.TryParse rejects leaves the flag as it was, rather than clearing
                // it.
                this.Flag = value is bool yes ? yes : (bool.TryParse(t, out flag) ? flag : this.Flag);
                break;

            // Every other kind is treated as a choice from Options, matched by name ignoring case
            // in the current culture; the first match wins and no match keeps the old option.
            default:
                NamedItem? option = this.Options.FirstOrDefault(it => string.Equals(it.Name, t, StringComparison.CurrentCultureIgnoreCase));
                if (option is not null)
                {
                    this.OptionId = option.Id;
                }
                break;
        }
    }
}
