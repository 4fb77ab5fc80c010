namespace Qualara.Core.Validation.Guards
{
    /// <summary>
    /// Patterns shared by the string guards.
    /// </summary>
    public static class CoreValidationConstants
    {
        /// <summary>
        /// A Danish CVR number: exactly eight digits.
        /// </summary>
        public const string CvrPattern = @"^[0-9]{8}$";
    }
}
