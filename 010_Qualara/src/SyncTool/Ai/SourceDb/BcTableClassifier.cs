/*
 * Maps a parsed BC table name to a TableCategory by running ordered rules: NDO tables, a fixed
 * media list, system lists and name patterns, then master, archive, open-document,
 * posted-document, ledger and setup checks, with Other as the fallback. The first rule that
 * matches wins, so the order of the checks settles every name that fits more than one rule. All
 * set lookups and name tests ignore case through the shared helpers and Set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Qualara.SyncTool.Ai.SourceDb;

/// <summary>
/// Assigns a BC table to a document category from its name. Tables absent from the
/// lists below and not matched by a name rule fall into Other.
/// </summary>
public static class BcTableClassifier
{
    /// <summary>
    /// Example trace: "Customer Ledger Entry" misses the system lists and patterns, the master
    /// list, Archive and both document rules, then ends with "Entry" and becomes Ledger. "Service
    /// Header Archive" becomes Archive because that check comes before the "Service Header" prefix
    /// test.
    /// </summary>
    public static TableCategory Classify(BcTableName name)
    {
        string table = name.Table;
        // Parse keeps the whole "$ndo$" name as Table, so this test uses the flag rather than any
        // of the lists.
        if (name.IsNdoTable) return TableCategory.System;
        // Checked before the system rule, which sends every company-less name to System, so the
        // listed media tables stay Media even without a company.
        if (MediaTables.Contains(table)) return TableCategory.Media;
        // Every global name lands here, so all later categories are reached only by
        // company-specific names. Example: "Job Queue Log Entry" is caught by the list and also by
        // the " Log Entry" suffix.
        if (SystemTables.Contains(table) || name.IsGlobal
            || EndsWith(table, " Buffer", " Log", " Log Entry", " Cue", " Entry Point",
                        " Tree Node", " Search String", " Record Changes")
            || Contains(table, " Log Line", "Deletion Log", "Workflow", "Field Validation",
                        " - VAT Entry Link", "G_L - Item Ledger Relation")
            || StartsWith(table, "CDC Template", "CDC Event"))
            return TableCategory.System;
        // Listed names such as "Extended Text Header" or "Price List Line" would otherwise match
        // no later rule and end up as Other.
        if (MasterTables.Contains(table)) return TableCategory.Master;
        // Runs before the document rules so that archived headers and lines never count as open or
        // posted documents.
        if (Contains(table, "Archive")) return TableCategory.Archive;
        // Sales and purchase use exact names, and service and transfer use prefixes.
        if (table is "Sales Header" or "Sales Line" or "Purchase Header" or "Purchase Line"
            || StartsWith(table, "Service Header", "Service Line", "Transfer Header", "Transfer Line"))
            return TableCategory.OpenDocument;
        // Both tests must pass. Example: "Purch_ Cr_ Memo Hdr_" ends with " Hdr_" and contains
        // "Cr_ Memo", so it becomes PostedDocument.
        if (EndsWith(table, " Header", " Line", " Hdr_")
            && Contains(table, "Invoice", "Inv_", "Cr_Memo", "Cr_ Memo", "Shipment",
                               "Rcpt_", "Receipt", "Posted"))
            return TableCategory.PostedDocument;
        // "Entry" has no leading space, so "Value Entry" matches, and "G_L Register" matches
        // "Register".
        if (EndsWith(table, "Entry", "Register") || Contains(table, "Ledger Entry"))
            return TableCategory.Ledger;
        // Example: "Sales & Receivables Setup" ends with "Setup", while "Change Log Setup" has
        // already become System.
        if (SetupTables.Contains(table) || EndsWith(table, "Setup", "Posting Group", "Posting Setup", " Template"))
            return TableCategory.Setup;
        return TableCategory.Other;
    }

    /// <summary>
    /// The Contains calls in Classify use this comparer, so "customer" finds "Customer".
    /// </summary>
    private static HashSet<string> Set(params string[] names)
    {
        // BC names tables case-insensitively.
        return new HashSet<string>(names, StringComparer.OrdinalIgnoreCase);
    }

    private static bool EndsWith(string value, params string[] suffixes)
        => suffixes.Any(it => value.EndsWith(it, StringComparison.OrdinalIgnoreCase));

    private static bool StartsWith(string value, params string[] prefixes)
        => prefixes.Any(it => value.StartsWith(it, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Like the other two helpers, this returns true if any one of the given strings matches, and
    /// false for an empty list.
    /// </summary>
    private static bool Contains(string value, params string[] parts)
        => parts.Any(it => value.Contains(it, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Names are in SQL form, as ToSqlName builds them. For example, "Salesperson/Purchaser"
    /// becomes "Salesperson_Purchaser".
    /// </summary>
    private static readonly HashSet<string> MasterTables = Set(
        "Customer", "Vendor", "Item", "Item Variant", "Item Unit of Measure",
        "Item Reference", "Item Cross Reference", "Item Category", "Item Vendor", "Item Substitution",
        "Item Attribute", "Item Attribute Value", "Item Attribute Value Mapping", "Item Translation",
        "Extended Text Header", "Extended Text Line",
        "G_L Account", "Contact", "Contact Business Relation",
        "Location", "Bin", "Bin Content", "Stockkeeping Unit",
        "Ship-to Address", "Order Address", "Salesperson_Purchaser",
        "Bank Account", "Customer Bank Account", "Vendor Bank Account",
        "Resource", "Employee", "Fixed Asset", "Service Item", "Service Item Component",
        "Serial No_ Information", "Lot No_ Information",
        "Dimension", "Dimension Value", "Default Dimension",
        "Sales Price", "Sales Line Discount", "Purchase Price", "Purchase Line Discount",
        "Price List Header", "Price List Line", "Customer Price Group", "Customer Discount Group",
        "Item Discount Group", "Production BOM Header", "Production BOM Line", "BOM Component",
        "Manufacturer", "Comment Line");

    /// <summary>
    /// These names have no Setup-like suffix, so the suffix test in Classify would miss them.
    /// </summary>
    private static readonly HashSet<string> SetupTables = Set(
        "Payment Terms", "Payment Method", "Currency", "Currency Exchange Rate",
        "Unit of Measure", "Shipment Method", "Shipping Agent", "Country_Region", "Post Code", "Language",
        "No_ Series", "No_ Series Line", "Reason Code", "Source Code",
        "Gen_ Journal Template", "Gen_ Journal Batch", "Item Journal Template", "Item Journal Batch",
        "Accounting Period", "Company Information", "Responsibility Center", "Territory",
        "Standard Text", "Finance Charge Terms", "Reminder Terms", "Reminder Level",
        "Tariff Number", "Transaction Type");

    /// <summary>
    /// Some entries, such as "Integration Record Archive" and "Change Log Setup", would otherwise
    /// fall to Archive or Setup.
    /// </summary>
    private static readonly HashSet<string> SystemTables = Set(
        "Change Log Entry", "Change Log Setup", "Change Log Setup (Table)", "Change Log Setup (Field)",
        "Job Queue Entry", "Job Queue Log Entry", "Job Queue Category",
        "Session Event", "Activity Log", "Error Message", "Error Message Register",
        "Integration Record", "Integration Record Archive", "Report Inbox", "Notification Entry",
        "Sent Notification Entry", "Record Link", "My Customer", "My Item", "My Vendor", "My Account",
        "User Setup", "User Personalization", "User Preference", "User Metadata",
        "Access Control", "Permission Set", "Permission", "Aggregate Permission Set",
        "Tenant Permission", "Tenant Permission Set", "Object Metadata", "Application Object Metadata",
        "Company", "User", "User Property", "Session", "Active Session", "Server Instance", "Profile",
        "Media Resources", "Workflow Step Instance Archive", "Workflow Step Argument Archive",
        "Data Exch_", "Data Exch_ Field", "Excel Buffer", "Name_Value Buffer",
        "Telemetry Subscribers", "Feature Data Update Status", "Upgrade Tags",
        "Installed Application", "NAV App Installed App", "NAV App Tenant App", "Published Application",
        "Application Dependency", "NAV App Object Metadata", "NAV App Resource",
        "Web Service", "Tenant Web Service", "OData Edm Type", "Field Monitoring Setup",
        "Retention Policy Log Entry", "Isolated Storage", "Tenant Profile", "Designed Query Obj");

    private static readonly HashSet<string> MediaTables = Set("Tenant Media", "Tenant Media Set", "Tenant Media Thumbnails");
}
