/*
 * Defines one shared FeatureName value per financial sub-feature. Every value takes the group
 * "Financial" and a dotted key that starts with that group. Being static readonly, each value is
 * built once and then reused.
 */
using Qualara.Core.Contract.Api.System;

namespace Qualara.Financial.Web.ServiceClients;

public static class FinancialFeatureNames
{
    /// <summary>
    /// A new entry needs both arguments: the group string and its own dotted key.
    /// </summary>
    public static readonly FeatureName Financial_Basic = new("Financial", "Financial.Basic");
    public static readonly FeatureName Financial_Dispatches = new("Financial", "Financial.Dispatches");
    public static readonly FeatureName Financial_Purchases = new("Financial", "Financial.Purchases");
    public static readonly FeatureName Financial_Invoices = new("Financial", "Financial.Invoices");
    public static readonly FeatureName Financial_GiftCards = new("Financial", "Financial.GiftCards");
    public static readonly FeatureName Financial_LoyaltyPrograms = new("Financial", "Financial.LoyaltyPrograms");
    public static readonly FeatureName Financial_SalesOrders = new("Financial", "Financial.SalesOrders");
    public static readonly FeatureName Financial_PurchaseOrders = new("Financial", "Financial.PurchaseOrders");
}
