/*
 * Lets the user edit a list of regular-expression replace rules parsed from an additional-data
 * string. The constructor loads the rules, then builds the field choices from them, then binds the
 * window to itself. OK serializes the current rules into ResultAdditionalData and closes with
 * true. Cancel closes with false and leaves ResultAdditionalData empty.
 */
using System.Collections.ObjectModel;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Qualara.SyncTool.Sync.BaseClasses;

namespace Qualara.SyncTool.UI.Avalonia;

public partial class RegExReplaceEditorDialog : Window
{
    /// <summary>
    /// These names are always offered first; BuildFieldOptions appends any extra group names found
    /// in loaded rules.
    /// </summary>
    private static readonly string[] SelectableFields =
    {
        "ItemIdentifier", "ItemDescription", "ItemEAN", "ItemSerialNumber",
        "SupplierInvoiceNumber", "Subject", "Currency", "PaymentIdentifier",
        "PaymentMethod", "PaymentTerms", "CreditMode", "ForwardInvoiceTo",
        "ForwardCustomerReference", "InvoiceDate", "PaymentDueDate", "DeliveryDate"
    };

    public ObservableCollection<ReplaceRegularExpressionMeta> Rules { get; } = new();
    public ObservableCollection<RegExFieldOption> FieldOptions { get; } = new();
    public string ResultAdditionalData { get; private set; } = string.Empty;

    public RegExReplaceEditorDialog()
        : this(null)
    {
    }

    public RegExReplaceEditorDialog(string? additionalData)
    {
        InitializeComponent();

        var info = RegExReplaceAdditionalParameterInfo.GetInstance(additionalData ?? string.Empty);
        foreach (var rule in info.ReplaceRegularExpressionMetas)
            Rules.Add(rule);

        BuildFieldOptions();
        DataContext = this;
    }

    private void BuildFieldOptions()
    {
        var known = new List<string>(SelectableFields);
        foreach (var rule in Rules)
        {
            // Keeps a loaded rule's group name selectable even when it is not a fixed field,
            // adding each such name once.
            if (!string.IsNullOrEmpty(rule.ApplyToRegExGroupName) && !known.Contains(rule.ApplyToRegExGroupName))
                known.Add(rule.ApplyToRegExGroupName);
        }

        foreach (var name in known)
            FieldOptions.Add(new RegExFieldOption(name, LabelFor(name)));
    }

    private static string LabelFor(string name)
    {
        var key = "RegExField_" + name;
        var localized = Localizer.Instance[key];
        // A lookup that returns the key unchanged falls back to the raw name, e.g.
        // "RegExField_Subject" left as is shows "Subject".
        return localized != key ? localized : name;
    }

    private void AddRule_OnClick(object? sender, RoutedEventArgs e)
    {
        Rules.Add(new ReplaceRegularExpressionMeta
        {
            ApplyToRegExGroupName = "ItemIdentifier",
            ProcessOrder = Rules.Count
        });
    }

    private void DeleteRule_OnClick(object? sender, RoutedEventArgs e)
    {
        // Nothing is removed when no row is selected.
        if (RulesGrid.SelectedItem is ReplaceRegularExpressionMeta selected)
            Rules.Remove(selected);
    }

    private void OkButton_OnClick(object? sender, RoutedEventArgs e)
    {
        // A fresh instance holds the rules in their current list order.
        var info = new RegExReplaceAdditionalParameterInfo();
        foreach (var rule in Rules)
            info.ReplaceRegularExpressionMetas.Add(rule);

        ResultAdditionalData = info.GetObjectAsString();
        Close(true);
    }

    private void CancelButton_OnClick(object? sender, RoutedEventArgs e) => Close(false);
}
