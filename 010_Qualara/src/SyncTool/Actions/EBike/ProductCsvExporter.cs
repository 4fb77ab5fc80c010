/*
 * Writes eBike products to a semicolon-delimited UTF-8 CSV file. It appends to an existing file
 * and writes the header row only when the file did not exist when the call began. A file can be
 * cleared first by passing overwriteFile. Each row has 29 fixed columns followed by 10 relation
 * pairs, 49 columns in all, and the header holds the same 49 names.
 */
using Qualara.EBikeConnectClient.Inventory.Models;

namespace Qualara.SyncTool.Actions.EBike
{
    public static class ProductCsvExporter
    {
        public static void ExportToCsv(
            IList<Product> products,
            string filePath,
            bool overwriteFile = false)
        {
            // The semicolon separates the columns. CsvEscape quotes any value that contains it.
            string delimiter = ';'.ToString(); // EU-friendly delimiter

            // When overwriteFile is false, new rows are added below the ones already in the file.
            if (overwriteFile && File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            // The existence check has to come before the StreamWriter is opened, because opening
            // in append mode creates a missing file.
            bool fileExists = File.Exists(filePath);

            using StreamWriter writer = new(filePath, append: true, System.Text.Encoding.UTF8);

            // Write headers if new file
            if (!fileExists)
            {
                // The order of these names must match the order of the values built for each
                // product below, or the columns will shift.
                List<string> headers =
                [
                    "Generic_ProductNumber",
                    "Generic_ProductNumberCustomer",
                    "Generic_Ean",
                    "Generic_ProductDescription",
                    "Generic_CategoryCode",
                    "Generic_Category",
                    "Generic_SubCategoryCode",
                    "Generic_SubCategory",
                    "Generic_Active",
                    "Generic_Sellable",
                    "Generic_ReplacementSku",
                    "Generic_Currency",
                    "Generic_PurchasePrice",
                    "Generic_RecommendedRetailPrice",
                    "Generic_OrderQuantityMin",

                    "Availability_Stock",
                    "Availability_ExpectedAvailabilityDate",
                    "Availability_ExpectedAvailabilityAccuracy",

                    "BikeSpecific_ModelName",
                    "BikeSpecific_BatteryRequired",
                    "BikeSpecific_ColorOneCode",
                    "BikeSpecific_ColorOneName",
                    "BikeSpecific_ColorTwoCode",
                    "BikeSpecific_ColorTwoName",
                    "BikeSpecific_FrameType",
                    "BikeSpecific_FrameSize",
                    "BikeSpecific_Gears",
                    "BikeSpecific_BrakeSystemCode",
                    "BikeSpecific_RecommendedRetailPriceSum"
                ];

                // This must stay equal to the MaxRelations used for the rows, so that the header
                // and row widths agree.
                const int MaxRelations = 10;

                for (int i = 0; i < MaxRelations; i++)
                {
                    headers.Add($"Relation{i}_ProductNumber");
                    headers.Add($"Relation{i}_RelationType");
                }

                writer.WriteLine(string.Join(delimiter, headers));
            }

            foreach (Product product in products)
            {
                // Prices and the order minimum use the invariant culture, so 12.5 is written as
                // "12.5" on any machine. The availability date uses the form day-month-year, such
                // as 05-03-2025. Missing nullable values and missing Availability or BikeSpecific
                // sections become empty cells.
                List<string> values =
                [
                    // Generic
                    CsvEscape(product.Generic.ProductNumber),
                    CsvEscape(product.Generic.ProductNumberCustomer),
                    CsvEscape(product.Generic.Ean),
                    CsvEscape(product.Generic.ProductDescription),
                    CsvEscape(product.Generic.CategoryCode),
                    CsvEscape(product.Generic.Category),
                    CsvEscape(product.Generic.SubCategoryCode),
                    CsvEscape(product.Generic.SubCategory),
                    product.Generic.Active.ToString(),
                    product.Generic.Sellable.ToString(),
                    CsvEscape(product.Generic.ReplacementSku),
                    CsvEscape(product.Generic.Currency),
                    product.Generic.PurchasePrice?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "",
                    product.Generic.RecommendedRetailPrice?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "",
                    product.Generic.OrderQuantityMin?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? "",

                    // Availability
                    product.Availability?.Stock.ToString() ?? "",
                    product.Availability?.ExpectedAvailabilityDate?.ToString("dd-MM-yyyy") ?? "",
                    CsvEscape(product.Availability?.ExpectedAvailabilityAccuracy),

                    // BikeSpecific
                    CsvEscape(product.BikeSpecific?.ModelName),
                    product.BikeSpecific?.BatteryRequired.ToString() ?? "",
                    CsvEscape(product.BikeSpecific?.ColorOneCode),
                    CsvEscape(product.BikeSpecific?.ColorOneName),
                    CsvEscape(product.BikeSpecific?.ColorTwoCode),
                    CsvEscape(product.BikeSpecific?.ColorTwoName),
                    CsvEscape(product.BikeSpecific?.FrameType),
                    product.BikeSpecific?.FrameSize?.ToString() ?? "",
                    CsvEscape(product.BikeSpecific?.Gears),
                    CsvEscape(product.BikeSpecific?.BrakeSystemCode),
                    product.BikeSpecific?.RecommendedRetailPriceSum?.ToString(System.Globalization.CultureInfo.InvariantCulture) ?? ""
                ];

                // Every row is padded to exactly 10 relation pairs. With 3 relations, it writes 3
                // filled pairs and 7 empty ones.
                const int MaxRelations = 10;
                for (int i = 0; i < MaxRelations; i++)
                {
                    // Relations after the tenth are not written.
                    if (i < product.Relation.Count)
                    {
                        values.Add(CsvEscape(product.Relation[i].ProductNumber));
                        values.Add(CsvEscape(product.Relation[i].RelationType));
                    }
                    else
                    {
                        // Pad empty relation column
                        values.Add("");
                        values.Add("");
                    }
                }

                // The values are joined without further escaping, so any text field added to the
                // row needs to pass through CsvEscape.
                writer.WriteLine(string.Join(delimiter, values));
            }
        }
        /// <summary>
        /// Null and empty input both become an empty cell. Carriage returns are dropped and line
        /// feeds become spaces, so "a\r\nb" becomes "a b" and each product stays on one line.
        /// </summary>
        private static string CsvEscape(string? input)
        {
            if (string.IsNullOrEmpty(input))
                return "";

            // Remove newlines
            input = input.Replace("\r", "").Replace("\n", " ");

            // Escape if needed
            if (input.Contains(";") || input.Contains("\"") || input.Contains("\n") || input.Contains("\r"))
            {
                // Embedded quotes are doubled and the whole value is wrapped in quotes, so Blue
                // "Pro"; 28 is written as "Blue ""Pro""; 28".
                input = "\"" + input.Replace("\"", "\"\"") + "\"";
            }

            return input;
        }

    }
}
