/*
 * Copies one subscription row from a data record into an ExternalCustomerSubscription. The system
 * name loses its hyphens and is trimmed. If that changes the composite identifier built from
 * system name, customer identifier and subject, the model controller renames the old identifier to
 * the new one before any field is set. Zero values for fixed price, factors and discount
 * percentage become null. The method returns the customer identifier and outputs the cleaned name.
 */
using System.Data;

using Qualara.SyncTool.Actions.Subscriptions.SubscriptionItemsImportAction;
using Qualara.SyncTool.Sync.Extensions;

namespace Qualara.SyncTool.Actions.Subscriptions.CustomerSubscriptionsImportAction;

public class SourceDataProvider(CustomerSubscriptionsImport customerSubscriptionsImport)
{
    private readonly CustomerSubscriptionsImport _customerSubscriptionsImport = customerSubscriptionsImport;

    public string GetSourceData(IDataRecord reader, ExternalCustomerSubscription externalCustomerSubscription, out string trimmedSubscriptionSystemName)
    {
        string? subscriptionSystemName = reader.GetStringOrDefault(CustomerSubscriptionSupportedColumns.SubscriptionSystemName, "");
        string? customerIdentifier = reader.GetStringOrDefault(CustomerSubscriptionSupportedColumns.CustomerIdentifier, "");
        string? subject = reader.GetStringOrDefault(CustomerSubscriptionSupportedColumns.Subject, "");
        // Hyphens are removed before trimming, so " SUB-01 " becomes "SUB01". The cleaned name is
        // both the out value and the stored name.
        trimmedSubscriptionSystemName = subscriptionSystemName.Replace("-", "").Trim();

        string? currentIdentifier = subscriptionSystemName + "@" + customerIdentifier + "@" + subject;
        string? newIdentifier = trimmedSubscriptionSystemName + "@" + customerIdentifier + "@" + subject;
        // The identifiers differ only when the name had hyphens or outer whitespace. For example,
        // "SUB-01@C1@X" is renamed to "SUB01@C1@X".
        if (currentIdentifier != newIdentifier)
        {
            _customerSubscriptionsImport.ModelController.UpdateIdentifier(currentIdentifier, newIdentifier);
        }

        externalCustomerSubscription.SubscriptionSystemName = trimmedSubscriptionSystemName;
        externalCustomerSubscription.CustomerIdentifier = customerIdentifier;
        externalCustomerSubscription.StartAt = reader.GetDateTimeOrNull(CustomerSubscriptionSupportedColumns.StartAt);
        externalCustomerSubscription.Subject = subject;
        externalCustomerSubscription.EndAt = reader.GetDateTimeOrNull(CustomerSubscriptionSupportedColumns.EndAt);
        externalCustomerSubscription.ExpiryDate = reader.GetDateTimeOrNull(CustomerSubscriptionSupportedColumns.ExpiryDate);
        externalCustomerSubscription.ShouldRunFullPeriod = reader.GetBooleanOrDefault(CustomerSubscriptionSupportedColumns.ShouldRunFullPeriod);
        externalCustomerSubscription.FixedPrice = NullIfZero(reader.GetDecimalOrNull(CustomerSubscriptionSupportedColumns.FixedPrice ));
        externalCustomerSubscription.PriceFactor = NullIfZero(reader.GetDecimalOrNull(CustomerSubscriptionSupportedColumns.PriceFactor));
        externalCustomerSubscription.QtyFactor = NullIfZero(reader.GetDecimalOrNull(CustomerSubscriptionSupportedColumns.QtyFactor));
        // Discount is stored as read, so a zero discount stays 0, while a zero DiscountPct becomes
        // null.
        externalCustomerSubscription.Discount = reader.GetDecimalOrNull(CustomerSubscriptionSupportedColumns.Discount);
        externalCustomerSubscription.DiscountPct = NullIfZero(reader.GetDecimalOrNull(CustomerSubscriptionSupportedColumns.DiscountPct));

        return customerIdentifier;
    }
    
    private static decimal? NullIfZero(decimal? value)
    {
        // Decimal equality ignores scale, so 0, 0.0 and 0.00 all become null. A null input stays
        // null.
        return value == 0.00m ? null : value;
    }
}
