// Stand-in for Omu.ValueInjecter's InjectFrom extension (ValueInjecter package, not served here):
// copies into the target every public property that the source can read and the target can write,
// with the same name and the same type, and returns the target (callers cast it back).
using System.Reflection;

namespace Omu.ValueInjecter
{
    public static class StaticValueInjecter
    {
        public static object InjectFrom(this object target, params object[] source)
        {
            foreach (var from in source)
            {
                if (from == null)
                    continue;

                foreach (var sourceProperty in from.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (!sourceProperty.CanRead || sourceProperty.GetIndexParameters().Length > 0)
                        continue;

                    var targetProperty = target.GetType().GetProperty(sourceProperty.Name, BindingFlags.Public | BindingFlags.Instance);
                    if (targetProperty == null
                        || !targetProperty.CanWrite
                        || targetProperty.SetMethod?.IsPublic != true
                        || targetProperty.PropertyType != sourceProperty.PropertyType
                        || targetProperty.GetIndexParameters().Length > 0)
                        continue;

                    targetProperty.SetValue(target, sourceProperty.GetValue(from));
                }
            }
            return target;
        }
    }
}
