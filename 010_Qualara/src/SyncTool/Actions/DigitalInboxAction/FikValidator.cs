/*
 * Reads and checks a FIK payment line. FikPaymentIdentifierParser.Parse strips all whitespace and
 * extracts a two-digit code, an identification number and an eight-digit creditor number; it
 * returns null when the text is blank or does not match. FikValidator.Validate checks the three
 * parts independently and ORs one FikErrorCode per failed part into its result, so several faults
 * are reported at once; IsValid is true only when nothing was set. Callers pass the parsed fields
 * to the validator themselves.
 */
using System;
using System.Linq;

namespace Qualara.SyncTool.Actions.DigitalInboxAction
{
    public class FikConstants
    {
        /// <summary>
        /// Maximum lenght of payment identifier in a FIK
        /// </summary>
        public const int FikPaymentIdentifierMaxLength = 16;
        /// <summary>
        /// Creditor identifier length in a FIK
        /// </summary>
        public const int FikCreditorIdentifierLength = 8;
    }
    public record ParsedFikPaymentIdentifier(int FikCode, string IdentificationNumber, string CreditorNumber);
    public static class FikPaymentIdentifierParser
    {
        public static ParsedFikPaymentIdentifier Parse(string paymentIdentifier)
        {
            if (string.IsNullOrWhiteSpace(paymentIdentifier))
                return null;

            // Whitespace is removed before matching, so "+71< 000000000000018 +12345678<" becomes
            // "+71<000000000000018+12345678<", giving code 71, identification "18" and creditor
            // "12345678"; the match is unanchored, so surrounding text is ignored.
            var value = _fikRegex.Match(System.Text.RegularExpressions.Regex.Replace(paymentIdentifier, @"\s+", ""));
            if (!value.Success)
                return null;
            int fikCode = int.Parse(value.Groups[1].Value);
            // An all-zero or empty identification trims to an empty string, which
            // ValidatePaymentIdentifier rejects.
            string identification = value.Groups[2].Value.TrimStart('0');
            string creditorIdentifier = value.Groups[3].Value;
            return new ParsedFikPaymentIdentifier(fikCode, identification, creditorIdentifier);
        }
        /// <summary>
        /// Group 2 takes zero or more digits and may be followed by either + or &gt;; the trailing
        /// &lt; is optional.
        /// </summary>
        static readonly System.Text.RegularExpressions.Regex _fikRegex = new System.Text.RegularExpressions.Regex(@"\+(\d{2})<(\d*)[+>](\d{8})<?", System.Text.RegularExpressions.RegexOptions.Compiled);
    }
    public class FikValidator
    {
        static readonly int[] _allowedCardTypes = { 1, 4, 15, 71, 73, 75 };
        public static bool IsValid(int fikCode, string identificationNumber, string creditorNumber)
        {
            return Validate(fikCode, identificationNumber, creditorNumber) == FikErrorCode.None;
        }
        public static FikErrorCode Validate(int fikCode, string identificationNumber, string creditorNumber)
        {
            var result = FikErrorCode.None;
            if (!ValidateFikCode(fikCode)) result |= FikErrorCode.InvalidCardType;
            if (!ValidatePaymentIdentifier(identificationNumber)) result |= FikErrorCode.InvalidPaymentIdentifier;
            if (!ValidateCreditorIdentifier(creditorNumber)) result |= FikErrorCode.InvalidCreditorIdentifier;
            return result;
        }

        public static bool ValidateCreditorIdentifier(string creditorNumber)
        {
            return
                !(
                string.IsNullOrWhiteSpace(creditorNumber) ||
                creditorNumber.Length != FikConstants.FikCreditorIdentifierLength
                )
                &&
                Modulus11Chk(creditorNumber);
        }
        /// <summary>
        /// The 16-character cap ensures that Modulus10Chk, which reads exactly 16 positions, sees
        /// every digit.
        /// </summary>
        public static bool ValidatePaymentIdentifier(string identificationNumber)
        {
            return
                !(
                string.IsNullOrWhiteSpace(identificationNumber) ||
                identificationNumber.Length > FikConstants.FikPaymentIdentifierMaxLength
                )
                &&
                Modulus10Chk(identificationNumber);
        }
        public static bool ValidateFikCode(int cardType)
        {
            return _allowedCardTypes.Contains(cardType);
        }
        static bool Modulus10Chk(string number)
        {
            //If the length of the number is less than sixteen positions, add zero’s at the beginning of 
            //the number so that the number reaches a length of sixteen positions.
            if (number.Length < 16) number = new string('0', 16 - number.Length) + number;

            int alternatingNumbers = 0;
            // Counting from the left of the padded number, odd positions weigh 2 and even
            // positions 1, and products above 9 lose 9. Example: "18" pads to fourteen zeros then
            // 1 and 8; 1×2 = 2 plus 8×1 = 8 gives 10, so it passes.
            for (int i = 1; i <= 16; i++)
            {
                int curWeight = 1 + i % 2;
                // int.Parse throws on a non-digit character, so the identification must contain
                // digits only.
                int curProduct = int.Parse(number.Substring(i - 1, 1)) * curWeight;
                if (curProduct > 9)
                    curProduct = curProduct - 9;
                alternatingNumbers += curProduct;
            }

            return alternatingNumbers % 10 == 0;
        }
        static bool Modulus11Chk(string number)
        {
            // Convert.ToUInt64 throws on non-numeric text; ValidateCreditorIdentifier only calls
            // this with an eight-character string.
            ulong num = Convert.ToUInt64(number);
            if (num > 9_999_999_999) return false;

            // Formatting with d10 left-pads to ten digits, so an eight-digit creditor number gains
            // two leading zeros and its check digit lands in digits[9].
            var digits = num.ToString("d10").AsEnumerable().Select(ch => int.Parse(ch.ToString())).ToArray();

            // Workup of the weights for the 9 first digits from right to left.
            int weight = 2;
            int sum = 0;
            // Weights cycle 2 to 7 from digits[8] leftward, and the check digit counts with weight
            // 1. Example: "00000019" gives 1×2 = 2 plus 9 = 11, divisible by 11, so it passes.
            for (int i = 8; i >= 0; i--)
            {
                sum += digits[i] * weight;
                if (weight == 7) weight = 2; else weight++;
            }

            return (digits.Last() + sum) % 11 == 0;
        }
    }
}
