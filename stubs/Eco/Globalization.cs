// Stand-in for the host framework's Eco.Globalization namespace: attributes whose text is a
// named string of a resource class.
namespace Eco.Globalization
{
    using System;
    using System.ComponentModel;

    public class LocalizableCategoryAttribute : CategoryAttribute
    {
        public LocalizableCategoryAttribute(Type resourceType, string name)
            : base((string)resourceType.GetField(name).GetValue(null))
        {
        }
    }

    public class LocalizableDescriptionAttribute : DescriptionAttribute
    {
        public LocalizableDescriptionAttribute(Type resourceType, string name)
            : base((string)resourceType.GetField(name).GetValue(null))
        {
        }
    }
}
