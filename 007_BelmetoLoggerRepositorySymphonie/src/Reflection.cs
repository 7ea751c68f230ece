using System;

namespace Belmeto.Logger.Repository.SymphoniePro {
    public static partial class Reflection {
        /// <summary>
        ///     Compares the property values of one object to another.
        /// </summary>
        /// <param name="source">The source object to compare</param>
        /// <param name="compareTo">The object to compare against</param>
        /// <param name="ignoreProperties">Optional collection of string names of properties to ignore</param>
        public static bool PropertyValuesEqual(this object source, object compareTo,
            System.Collections.Generic.List<string> ignoreProperties = null) {
            // Substituted so the Contains check below never meets null.
            if (ignoreProperties == null) {
                ignoreProperties = new System.Collections.Generic.List<string>();
            }

            if (source == null && compareTo == null) {
                return true;
            }

            // Exactly one null is treated as an error, not as inequality.
            if (source == null || compareTo == null) {
                throw new Exception("source or destination null. one is null / the other is not.");
            }

            bool areEqual = true;
            var destType = compareTo.GetType();

            // Only readable and writable public properties take part, mirroring what
            // CopyPropertiesTo can copy.
            foreach (var srcProp in source.GetType().GetProperties()) {
                // source properties must be read
                // obvious ignores
                if (!srcProp.CanRead || ignoreProperties.Contains(srcProp.Name) || !srcProp.CanWrite) {
                    continue;
                }

                // A compared property missing from the other object's type throws rather than
                // returning false.
                var tgtProp = destType.GetProperty(srcProp.Name);
                if (tgtProp == null)
                    throw new Exception("property '" + srcProp.Name + "' does not exist in target object");

                // Properties with no public setter (GetSetMethod returns null) or a static set
                // method are skipped.
                if (tgtProp.GetSetMethod() == null || tgtProp.GetSetMethod().Attributes.HasFlag(System.Reflection.MethodAttributes.Static)) continue;

                if (!tgtProp.PropertyType.IsAssignableFrom(srcProp.PropertyType)) continue;

                // Any mismatch throws instead of returning false, so the result is true whenever
                // the method returns at all.
                if (!PropertiesValuesMatch(source, compareTo, srcProp, tgtProp)) {
                    throw new Exception("property '" + srcProp.Name + "' has lost it's value");
                }
            }

            return areEqual;
        }

        private static bool PropertiesValuesMatch(object src, object tgt, System.Reflection.PropertyInfo srcProp,
            System.Reflection.PropertyInfo tgtProp) {
            var valSrc = srcProp.GetValue(src, null);
            var valTgt = tgtProp.GetValue(tgt, null);

            if ((valSrc == null && valTgt != null) || (valSrc != null && valTgt == null)) {
                return false;
            }

            // Values that implement IComparable must compare as zero and also pass Equals below;
            // both checks must agree.
            var comparer = valSrc as IComparable; // if it's IComparable then it's very likely just a simple type
            if (comparer != null && comparer.CompareTo(valTgt) != 0)
            {
                return false;
            }

            if (!Equals(valSrc, valTgt))
            {
                return false;
            }

            return true;
        }
    }
}
