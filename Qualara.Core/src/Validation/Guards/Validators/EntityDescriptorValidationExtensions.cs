/*
 * Validates an EntityDescriptor by checking Id with the entity-id rule and DisplayValue with a
 * display-name rule.
 */
using static Qualara.Core.Validation.Guards.Validators.IntValidator;
using static Qualara.Core.Validation.Guards.Validators.StringValidator;
using static Qualara.Core.Validation.Guards.Verify;
using Qualara.Core.Contract.Api;

namespace Qualara.Core.Validation.Guards.Validators
{
  public static class EntityDescriptorValidationExtensions
  {
    public static void Validate(this EntityDescriptor entityDescriptor, bool isDisplayValueRequired = true)
    {
      Ensure(entityDescriptor, it => it.Id)
        .IsEntityId();

      var displayValueValidation = Ensure(entityDescriptor, it => it.DisplayValue);

      // The flag only chooses between the required and optional display-name rules; Id is checked
      // either way.
      if (isDisplayValueRequired)
        displayValueValidation
          .IsRequiredDisplayName();
      else
        displayValueValidation
          .IsOptionalDisplayName();
    }
  }
}
