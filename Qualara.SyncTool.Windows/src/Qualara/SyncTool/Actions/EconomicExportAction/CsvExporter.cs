/*
 * Writes lists of accounting records to semicolon-separated UTF-8 files, with one overload per
 * record type that writes a header row and then one row per record. Text fields go through the
 * shared Escape helper, which HTML-decodes a value and then quotes it if it contains a separator,
 * a quote or a newline. Only the entry overload uses the culture picked in the constructor, and
 * only for its amount columns. Most overloads overwrite the target file. The entry overload always
 * appends and writes its header only for a new file, and three overloads take a flag so a caller
 * can write batches one after another into a single file.
 */
using System.Globalization;
using System.Net;
using System.Text;
using Qualara.EconomicClient.Models;

namespace Qualara.SyncTool.Actions.EconomicExportAction;

public class CsvExporter
{
    /// <summary>
    /// Used only for the entry amounts and currency rate. With a culture whose decimal separator is
    /// a comma, 12.5 is written as "12,5".
    /// </summary>
    private readonly CultureInfo _cultureInfo;

    public CsvExporter(string cultureCode)
    {
        // A null or empty code falls back to the invariant culture, and an unknown name makes
        // GetCultureInfo throw a CultureNotFoundException.
        _cultureInfo = !string.IsNullOrEmpty(cultureCode)
            ? CultureInfo.GetCultureInfo(cultureCode)
            : CultureInfo.InvariantCulture;
    }
    
    public void ExportToCsv(List<EconomicAccount> accounts, string filePath)
    {
        // Passing false for append replaces any existing file, so each call writes one complete
        // export.
        using var writer = new StreamWriter(filePath, false, Encoding.UTF8);

        writer.WriteLine($"AccountNumber;AccountName;AccountType;VatAccountNumber;FromAccount;ToAccount");

        foreach (var account in accounts)
        {
            writer.WriteLine(
                $"{account.AccountNumber};" +
                $"{Escape(account.Name)};" +
                $"{Escape((account.AccountType == EconomicAccountType.HeadingAcc ? EconomicAccountType.Result : account.AccountType).ToString())};" +
                $"{Escape(account.VatAccount?.VatCode)};" +
                $"{account.AccountsSummed?.FirstOrDefault()?.FromAccount?.AccountNumber ?? account.TotalFromAccount?.AccountNumber};" +
                $"{account.AccountsSummed?.FirstOrDefault()?.ToAccount?.AccountNumber}"
            );
        }
    }
    
    public void ExportToCsv(List<EconomicEntry> entries, string filePath)
    {
        // The existence check must happen before the writer opens the file, because opening it in
        // append mode creates the file and the check would then always be true.
        var fileExists = File.Exists(filePath);
        
        using var writer = new StreamWriter(filePath, true, Encoding.UTF8);

        if (!fileExists)
        {
            // The raw string literal removes the indentation up to its closing delimiter, so the
            // header starts at the first column.
            writer.WriteLine("""
                             Id;AppendixNo;FinancialDate;DueDate;AccountingYear;AltAppendixNo;VoucherNumber;Kind;Type;Description;AccountNumber;ContraAccountNumber;ActorIdentifier;VatAccountNumber;CustomerNumber;CustomerInvoiceNumber;SupplierNumber;SupplierInvoiceNumber;AmountInLocalCurrency;Amount;CurrencyCode;CurrencyRate;VatAmount;VatAmountInBaseCurrency;Remainder;IsOpeningEntry;AppendixPath
                             """);
        }
        
        foreach (var entry in entries)
        {
            // Nullable ToString returns an empty string when there is no value, so this is empty
            // when the entry has neither a customer nor a supplier number.
            var customerOrSupplier = entry.CustomerNumber.HasValue ? entry.CustomerNumber.ToString() : entry.SupplierNumber.ToString();
            // Resolves to "d" when a customer number is set, "c" when only a supplier number is
            // set, and "f" otherwise, and is written to the Kind column.
            var cOrF = entry.CustomerNumber.HasValue ? "d" : entry.SupplierNumber.HasValue ? "c" : "f";
            
            // Dates are fixed to yyyy-MM-dd and Remainder to the invariant culture, while the
            // amount columns follow the constructor's culture. Null values become empty fields,
            // and IsOpeningEntry is written in lowercase as "true" or "false".
            writer.WriteLine(
                $"{entry.EntryNumber.ToString(CultureInfo.InvariantCulture)};{entry.AppendixNumber};" +
                $"{entry.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture.DateTimeFormat)};{entry.DueDate?.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture.DateTimeFormat)};{entry.AccountingYear};" +
                $"{entry.AltAppendixNo};{entry.VoucherNumber};{cOrF};{entry.Type?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};{Escape(entry.Text)};" +
                $"{entry.AccountNumber.ToString(CultureInfo.InvariantCulture)};{entry.ContraAccountNumber?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};{Escape(customerOrSupplier)};" +
                $"{Escape(entry.VatAccountNumber)};{entry.CustomerNumber?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};{entry.CustomerInvoiceNumber?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                $"{entry.SupplierNumber?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};{Escape(entry.SupplierInvoiceNumber)};{(entry.AmountInBaseCurrency.HasValue ? entry.AmountInBaseCurrency.Value.ToString(_cultureInfo) :  string.Empty) };" +
                $"{entry.Amount.ToString(_cultureInfo)};{Escape(entry.CurrencyCode)};{(entry.CurrencyRate.HasValue ? entry.CurrencyRate.Value.ToString(_cultureInfo) : string.Empty)};" +
                $"{(entry.VatAmount.HasValue ? entry.VatAmount.Value.ToString(_cultureInfo) : string.Empty)};" +
                $"{(entry.VatAmountInBaseCurrency.HasValue ? entry.VatAmountInBaseCurrency.Value.ToString(_cultureInfo) : string.Empty)};" +
                $"{(entry.Remainder.HasValue ? entry.Remainder.Value.ToString(CultureInfo.InvariantCulture) : string.Empty)};" +
                $"{(entry.IsOpeningEntry.HasValue ? (entry.IsOpeningEntry.Value ? "true" : "false") : string.Empty)};{Escape(entry.AppendixPath)}"
            );
        }
    }
    
    public void ExportToCsv(List<EconomicPaymentTermsReference> paymentTerms, string filePath)
    {
        using var writer = new StreamWriter(filePath, false, Encoding.UTF8);

        writer.WriteLine($"PaymentTermsNumber;Name");

        foreach (var paymentTerm in paymentTerms)
        {
            // The trailing semicolon gives each row one more empty field than the header names.
            writer.WriteLine($"{paymentTerm.PaymentTermsNumber};{Escape(paymentTerm.Name)};");
        }
    }
    
    public void ExportToCsv(List<EconomicSubscription> subscriptions, string filePath, bool append = false)
    {
        // When append is true, rows are added to the file and the header is skipped. A batched
        // export therefore needs its first call with append false so the header is written once.
        using var writer = new StreamWriter(filePath, append, Encoding.UTF8);

        if (!append)
            writer.WriteLine("Number;Name;Description;Interval;IsCalendarBased;Collection;IncludeName;LastUpdated;IncludePeriod;IsBarred");

        foreach (var sub in subscriptions)
        {
            // Booleans are interpolated with their default text, "True" or "False", and only
            // LastUpdated is pinned to the invariant culture.
            writer.WriteLine($"{sub.Number};{Escape(sub.Name)};{Escape(sub.Description)};{sub.Interval};{sub.IsCalendarBased};{sub.Collection};{sub.IncludeName};{Escape(sub.LastUpdated.ToString(CultureInfo.InvariantCulture))};{sub.IncludePeriod};{sub.IsBarred};");
        }
    }
    
    public void ExportToCsv(List<EconomicSubscriber> subscribers, string filePath, bool append = false)
    {
        using var writer = new StreamWriter(filePath, append, Encoding.UTF8);

        if (!append)
            writer.WriteLine("Number;SubscriptionNumber;CustomerNumber;YourRef;OtherRef;StartDate;EndDate;SpecialPrice;DiscountPercentage;DiscountExpiryDate;QuantityFactor;PriceFactor;RegistrationDate;ExpiryDate;ProjectNumber;DepartmentNumber;BookedInvoiceId;DraftDocumentId;ExtraTextForInvoice;Comments;LastUpdated");

        foreach (var sub in subscribers)
        {
            // Dates and numbers without an explicit culture, such as StartDate or SpecialPrice,
            // are formatted with the current thread culture by string interpolation.
            writer.WriteLine($"{sub.Number};{sub.SubscriptionNumber};{sub.CustomerNumber};{Escape(sub.YourRef)};{Escape(sub.OtherRef)};{sub.StartDate};{sub.EndDate};{sub.SpecialPrice};{sub.DiscountPercentage};{sub.DiscountExpiryDate};{sub.QuantityFactor};{sub.PriceFactor};{sub.RegistrationDate.ToString(CultureInfo.InvariantCulture)};{sub.ExpiryDate.ToString(CultureInfo.InvariantCulture)};{Escape(sub.ProjectNumber)};{Escape(sub.DepartmentNumber)};{sub.BookedInvoiceId};{sub.DraftDocumentId};{Escape(sub.ExtraTextForInvoice)};{Escape(sub.Comments)};{sub.LastUpdated.ToString(CultureInfo.InvariantCulture)}");
        }
    }
    
    public void ExportToCsv(List<EconomicSubscriptionLine> lines, string filePath, bool isFirst = true)
    {
        // The flag works the opposite way to append. True, the default, overwrites the file and
        // writes the header, and false appends with no header.
        using var writer = new StreamWriter(filePath, !isFirst, Encoding.UTF8);

        if (isFirst)
            writer.WriteLine("Number;SubscriptionNumber;ProductNumber;Description;DepartmentNumber;Quantity;SpecialPrice");

        foreach (var line in lines)
        {
            writer.WriteLine($"{line.Number};{line.SubscriptionNumber};{Escape(line.ProductNumber)};{Escape(line.Description)};{line.DepartmentNumber};{line.Quantity};{line.SpecialPrice};");
        }
    }
    
    
    public void ExportToCsv(List<EconomicCustomer> customers, string filePath)
    {
        using var writer = new StreamWriter(filePath, false, Encoding.UTF8);

        writer.WriteLine("CustomerNumber;CustomerGroup;PaymentTermsNumber;Name;CorporateIdentificationNumber;Address;Zip;City;Country;MobilePhone;TelephoneAndFaxNumber;Email;WebSite");

        foreach (var customer in customers)
        {
            // A missing customer group or payment terms reference leaves its column empty, and
            // CorporateIdentificationNumber is written without escaping.
            writer.WriteLine($"{customer.CustomerNumber};{customer.CustomerGroup?.CustomerGroupNumber};{customer.PaymentTerms?.PaymentTermsNumber};{Escape(customer.Name)};{customer.CorporateIdentificationNumber};{Escape(customer.Address)};{Escape(customer.Zip)};{Escape(customer.City)};{Escape(customer.Country)};{Escape(customer.MobilePhone)};{Escape(customer.TelephoneAndFaxNumber)};{Escape(customer.Email)};{Escape(customer.WebSite)}");
        }
    }
    
    public void ExportToCsv(List<EconomicSupplier> suppliers, string filePath)
    {
        using var writer = new StreamWriter(filePath, false, Encoding.UTF8);

        writer.WriteLine("SupplierNumber;SupplierGroup;Name;Address;Zip;City;Country;Phone;Email;BankAccount;CorporateIdentificationNumber;CostAccount;DefaultInvoiceText;RemittanceAdviceCreditorId;RemittancePaymentTypeNumber");

        foreach (var supplier in suppliers)
        {
            // Nested references such as CostAccount and RemittanceAdvice are read
            // null-conditionally, so a missing reference gives an empty field.
            writer.WriteLine($"{supplier.SupplierNumber};{supplier.SupplierGroup?.SupplierGroupNumber};{Escape(supplier.Name)};{Escape(supplier.Address)};{Escape(supplier.Zip)};{Escape(supplier.City)};{Escape(supplier.Country)};{Escape(supplier.Phone)};{Escape(supplier.Email)};{Escape(supplier.BankAccount)};{Escape(supplier.CorporateIdentificationNumber)};{Escape(supplier.CostAccount?.AccountNumber)};{Escape(supplier.DefaultInvoiceText)};{Escape(supplier.RemittanceAdvice?.CreditorId)};{supplier.RemittanceAdvice?.PaymentType?.PaymentTypeNumber}");
        }
    }
    
    public void ExportToCsv(List<EconomicProductGroup> groups, Dictionary<int, List<EconomicAccount>> productGroupsSalesAccount, string filePath)
    {
        using var writer = new StreamWriter(filePath, false, Encoding.UTF8);

        writer.WriteLine("ProductGroupNumber;Name;SalesAccount");

        foreach (var group in groups)
        {
            // A group with no dictionary key gives null, a null list counts as empty, and null
            // accounts are dropped before the pick below.
            var sales = productGroupsSalesAccount.TryGetValue(group.ProductGroupNumber, out var list) ? (list ?? new List<EconomicAccount>()).Where(sa => sa != null).ToList() : null;
            // Picks the account with the lowest Balance. With balances 500, -200 and 0, the -200
            // account is written. OrderBy is stable, so on a tie the earlier account in the list
            // wins, and an empty list leaves the column empty.
            var sa = sales?.OrderBy(sa => sa.Balance).FirstOrDefault();
            
            writer.WriteLine($"{group.ProductGroupNumber};{Escape(group.Name)};{sa?.AccountNumber}");
        }
    }
    
    public void ExportToCsv(List<EconomicProduct> products, string filePath)
    {
        using var writer = new StreamWriter(filePath, false, Encoding.UTF8);

        writer.WriteLine("ProductNumber;Name;ProductGroup;Description;CostPrice;SalesPrice");

        foreach (var product in products)
        {
            // ProductGroup is dereferenced without a null check, so every product needs one.
            // Prices use the invariant culture, which means a point as the decimal separator.
            writer.WriteLine($"{product.ProductNumber};{Escape(product.Name)};{product.ProductGroup.ProductGroupNumber};{Escape(product.Description)};{Escape(product.CostPrice.ToString(CultureInfo.InvariantCulture))};{Escape(product.SalesPrice.ToString(CultureInfo.InvariantCulture))}");
        }
    }
    
    public void ExportToCsv(List<EconomicVatType> vatTypes, string filePath)
    {
        using var writer = new StreamWriter(filePath, false, Encoding.UTF8);

        writer.WriteLine("VatTypeNumber;VatTypeName");

        foreach (var vatType in vatTypes)
        {
            writer.WriteLine($"{vatType.VatTypeNumber};{Escape(vatType.Name)}");
        }
    }
    
    public void ExportToCsv(List<EconomicVatAccount> vatAccounts, string filePath)
    {
        using var writer = new StreamWriter(filePath, false, Encoding.UTF8);

        writer.WriteLine("VatCode;Name;VatTypeNumber;AccountNumber");

        foreach (var vat in vatAccounts)
        {
            // VatType must be non-null, while a missing Account gives an empty field. Each row
            // ends with a trailing semicolon.
            writer.WriteLine($"{vat.VatCode};{Escape(vat.Name)};{vat.VatType.VatTypeNumber};{vat.Account?.AccountNumber};");
        }
    }
    
    public void ExportToCsv(List<EconomicCustomerGroupReference> groups, string filePath)
    {
        using var writer = new StreamWriter(filePath, false, Encoding.UTF8);
        writer.WriteLine("CustomerGroupNumber;Name");
        foreach (var group in groups)
        {
            // Group names are escaped, but the numbers are written as they are.
            writer.WriteLine($"{group.CustomerGroupNumber};{Escape(group.Name)}");
        }
    }
    
    public void ExportToCsv(List<EconomicSupplierGroupReference> groups, string filePath)
    {
        using var writer = new StreamWriter(filePath, false, Encoding.UTF8);
        writer.WriteLine("SupplierGroupNumber;Name");
        foreach (var group in groups)
        {
            // Works the same way as the customer group export, for supplier groups.
            writer.WriteLine($"{group.SupplierGroupNumber};{Escape(group.Name)}");
        }
    }
    
    private static string Escape(string? s)
    {
        // Null and empty values both produce an empty field, so the two cannot be told apart in
        // the output.
        if (string.IsNullOrEmpty(s)) return string.Empty;
        // HTML entities are decoded before the quoting check, so an encoded value is quoted only
        // if its decoded text needs it. For example, "A&amp;B; C" becomes "A&B; C" and is then
        // quoted because of the semicolon.
        s = WebUtility.HtmlDecode(s);
        // Any embedded quotes are doubled and the value is wrapped in quotes, so He said "hi"
        // becomes "He said ""hi""". A lone carriage return does not trigger quoting.
        if (s.Contains(",") || s.Contains("\"") || s.Contains("\n") || s.Contains(";"))
            s = "\"" + s.Replace("\"", "\"\"") + "\"";
        return s;
    }
}
