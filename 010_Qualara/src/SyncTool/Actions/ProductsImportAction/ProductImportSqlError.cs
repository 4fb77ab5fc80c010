/*
 * Collects fixed fragments of duplicate-key and conflict error texts into two public lists; the
 * individual strings are private, so callers reach them only through these lists.
 */
using System;
using System.Collections.Generic;

namespace Qualara.SyncTool.Actions.ProductsImportAction
{
    public static class ProductImportSqlError
    {
        private const string CannotInsertDuplicateKey = "Cannot insert duplicate key row in object";
        private const string ConflictingBarCodeError = "with unique index 'IX_Code'. The duplicate key value is (";
        private const string ConflictingBarOtherEanProduct = "with unique index 'UQ_GlobalTradeItemNumber'. The duplicate key value is (";
        private const string OtherProductWithBarCode = "There is another product bar code for with code = '";
        private const string OtherProductWithIdentifier = "There is another Product/ProductVariant/ProductInstance/ProductBarCode with Identifier = ";
        /// <summary>
        /// Two entries: the first is OtherProductWithIdentifier, and the second repeats the text of
        /// OtherProductWithIdentifierV2.
        /// </summary>
        public static readonly List<string> ConflictingOnIdentifierMessages = new List<string>() { 
             OtherProductWithIdentifier,
        "There is another Product/ProductVariant/ProductBarCode with Identifier = " };
        private const string OtherProductWithIdentifierV2 = "There is another Product/ProductVariant/ProductBarCode with Identifier = ";
        private const string OtherProductWithGlobalTradeItemNumber = "There is another Product/ProductVariant/ProductBarCode with GlobalTradeItemNumber = ";
        /// <summary>
        /// Seven entries, all consts, so declaring OtherProductWithIdentifierV2 after the list
        /// above does not affect the static initialisation of either list.
        /// </summary>
        public static readonly List<string> ConflictingErrorMessages = new List<String>()
        {
            CannotInsertDuplicateKey,
            ConflictingBarCodeError,
            ConflictingBarOtherEanProduct,
            OtherProductWithBarCode,
            OtherProductWithIdentifier,
            OtherProductWithGlobalTradeItemNumber,
            OtherProductWithIdentifierV2
        };
    }
}
