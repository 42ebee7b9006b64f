/*
 * Class attribute that marks a wizard root and carries its translated title, description, group
 * and sort position, all fixed when the attribute is constructed.
 */
using System;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Resources;
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class WizardRootAttribute : Attribute
    {
        public WizardRootAttribute(string title, string description, WizardGroup group, int position)
        {
            Title = Fenmerex.WP.Resources.Utils.Translate(title);
            // A null, empty or whitespace description falls back to the already translated Title,
            // so it is not translated twice.
            Description = string.IsNullOrWhiteSpace(description) ? Title : Fenmerex.WP.Resources.Utils.Translate(description);
            Group = group;
            Position = position;
        }

        public string Title { get; private set; }
        public string Description { get; private set; }
        public WizardGroup Group { get; private set; }
        public int Position { get; private set; }

    }
}
