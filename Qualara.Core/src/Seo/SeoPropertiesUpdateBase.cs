/*
 * Base for partial updates of SEO title, keywords and description, each held as an Optional.
 * Validate checks the length of each supplied value, and UpdateSeoProperties copies the supplied
 * values onto a SeoProperties instance. Subclasses implement Update and can override the
 * description limit.
 */
using Qualara.Core.Contract.Api;
using Qualara.Core.Contract.Api.Commands;
using Qualara.Core.Contract.Seo;
using Qualara.Core.ModelUpdates;
using Qualara.Core.Validation.Guards;
using Qualara.Core.Validation.Guards.Validators;

namespace Qualara.Core.Seo
{
    public abstract class SeoPropertiesUpdateBase<T> : IModelUpdate<T>
    {
        public Optional<string> Keywords { get; set; }
        public Optional<string> Description { get; set; }
        public Optional<string> Title { get; set; }

        public virtual void Validate()
        {
            // IsNoneOr lets an absent field pass, while a supplied value must be non-null and no
            // longer than its maximum.
            this.Ensure(it => it.Keywords)
                .IsNoneOr().IsNotNull().HasMaxLength(SeoPropertiesConstants.KeywordsMaxLength);

            this.Ensure(it => it.Description)
                .IsNoneOr().IsNotNull().HasMaxLength(DescriptionMaxLength);

            this.Ensure(it => it.Title)
                .IsNoneOr().IsNotNull().HasMaxLength(SeoPropertiesConstants.TitleMaxLength);
        }

        public abstract void Update(T model);

        protected virtual int DescriptionMaxLength => SeoPropertiesConstants.DescriptionMaxLength;

        protected void UpdateSeoProperties(SeoProperties properties)
        {
            // The ?. operator skips an Optional property that is itself null before Then is
            // called.
            Title?.Then(it => properties.Title = it);
            Keywords?.Then(it => properties.Keywords = it);
            Description?.Then(it => properties.Description = it);
        }
    }
}
