/*
 * Generic base that holds one value of type T, read and replaced through the Value property.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses
{
    public class MimicType<T>
    {
        T value;

        public T Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public MimicType()
        {
        }
    }
}
