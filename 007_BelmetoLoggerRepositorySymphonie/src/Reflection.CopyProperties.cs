/*
 * Extension methods that count an object's public properties and copy values between objects by
 * property name. CopyPropertiesTo reads each readable public source property and looks up a
 * destination property of the same name. It writes the value only when CanProceed accepts the
 * pair.
 */
using System;
using System.Reflection;

namespace Belmeto.Logger.Repository.SymphoniePro {
    public static partial class Reflection {
        public static int NumberOfProperties(this object source)
        {
            return source.GetType().GetProperties().Length;
        }

        public static void CopyPropertiesTo(this object source, object destination) {
            if (source == null || destination == null) {
                throw new Exception("Source or/and Destination Objects are null");
            }

            var dstType = destination.GetType();
            foreach (PropertyInfo srcProp in source.GetType().GetProperties()) {
                //several checks
                if (!srcProp.CanRead) {
                    continue;
                }

                var tgtProp = dstType.GetProperty(srcProp.Name);

                if (null == tgtProp) continue;

                if (!CanProceed(tgtProp, srcProp)) continue;

                tgtProp.SetValue(destination, srcProp.GetValue(source, null), null);
            }
        }

        /// <summary>
        /// Accepts the pair only for a destination property with a public instance setter whose
        /// type takes the source type. For example, an object target takes a string source, but a
        /// string target rejects an object source.
        /// </summary>
        private static bool CanProceed(PropertyInfo tgtProp, PropertyInfo srcProp) {
            //several checks
            if (!tgtProp.CanWrite || !tgtProp.PropertyType.IsAssignableFrom(srcProp.PropertyType) ||
                tgtProp.GetSetMethod() == null ||
                tgtProp.GetSetMethod().Attributes.HasFlag(MethodAttributes.Static)) {
                return false;
            }
            return true;

        }
    }
}
