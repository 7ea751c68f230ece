/*
 * Extension methods that copy or compare objects property by property through reflection, matching
 * properties by name rather than by declaring type. Both walk the public properties of the
 * source's runtime type and look up each name on the other object's runtime type. They skip pairs
 * whose target has no public instance setter or whose type cannot accept the source type.
 * PropertyValuesEqual hands each remaining pair to PropertyValueEqual.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Belmeto.LoggerApp.Fleet.Repository
{
    public static class Reflection
    {
        /// <summary>
        /// A source property with no same-named target, or with a type the target cannot accept, is
        /// skipped silently rather than reported.
        /// </summary>
        public static void CopyPropertiesTo(this object source, object destination)
        {
            // If any this null throw an exception
            if (source == null || destination == null)
                throw new Exception("Source or/and Destination Objects are null");
            // Getting the Types of the objects
            Type typeDest = destination.GetType();


            // Iterate the Properties of the source instance and  
            // populate them from their desination counterparts  
            PropertyInfo[] srcProps = source.GetType().GetProperties();
            foreach (PropertyInfo srcProp in srcProps)
            {
                if (!srcProp.CanRead)
                    continue;
                PropertyInfo targetProperty = typeDest.GetProperty(srcProp.Name);
                if (targetProperty == (PropertyInfo)null)
                    continue;
                if (!targetProperty.CanWrite)
                    continue;
                // GetSetMethod() returns only a public setter, so a property with a private or
                // internal setter is skipped even though CanWrite is true.
                if (targetProperty.GetSetMethod() == null)
                    continue;
                if ((targetProperty.GetSetMethod().Attributes & MethodAttributes.Static) != 0)
                    continue;
                // Assignability is by type, not by conversion: an int source goes into an object
                // target, but an int into a long target is skipped.
                if (!targetProperty.PropertyType.IsAssignableFrom(srcProp.PropertyType))
                    continue;



                // Passed all tests, lets set the value
                targetProperty.SetValue(destination, srcProp.GetValue(source, null), null);

            }
        }

        /// <summary>
        /// Reports a difference by throwing with the property name rather than by returning false,
        /// so whenever it returns, the result is true; a property missing on compareTo also throws.
        /// Names in ignoreProperties are matched exactly, case included.
        /// </summary>
        public static bool PropertyValuesEqual(this object source, object compareTo, List<string> ignoreProperties = null)
        {
            bool bRetVal = true;

            // create new if ignoreProperties was not provided
            if (ignoreProperties == null)
                ignoreProperties = new List<string>();

            // If both are null return equal
            if (source == null && compareTo == null)
                return bRetVal;
            // If any this null throw an exception
            if (source == null || compareTo == null)
                throw new Exception("Source or/and Compare To Objects are null");

            // Getting the Types of the objects
            Type typeCompareTo = compareTo.GetType();



            // Iterate the Properties of the source instance and  
            // compare them with their counterparts  
            PropertyInfo[] srcProps = source.GetType().GetProperties();
            foreach (PropertyInfo srcProp in srcProps)
            {
                if (!srcProp.CanRead || ignoreProperties.Contains(srcProp.Name))
                    continue;
                // Read-only source properties are left out of the comparison entirely.
                if (!srcProp.CanWrite)
                    continue;
                PropertyInfo targetProperty = typeCompareTo.GetProperty(srcProp.Name);
                if (targetProperty == (PropertyInfo)null)
                    throw new Exception(String.Format("Property '{0}' not on all objects", srcProp.Name));
                if (targetProperty.GetSetMethod() == null)
                    continue;
                if ((targetProperty.GetSetMethod().Attributes & MethodAttributes.Static) != 0)
                    continue;
                if (!targetProperty.PropertyType.IsAssignableFrom(srcProp.PropertyType))
                    continue;

                // Passed all tests, lets compare
                if (!PropertyValueEqual(source, compareTo, srcProp, targetProperty))
                {
                    throw new Exception(String.Format("Property '{0}' is different", srcProp.Name));
                }
            }
            return bRetVal;
        }
        /// <summary>
        /// Unequal nulls fail first; two nulls pass because object.Equals(null, null) is true. For
        /// non-null values the IComparable check and object.Equals must both agree, so two distinct
        /// list instances with the same items compare unequal, since lists use reference equality.
        /// </summary>
        private static bool PropertyValueEqual(object source, object compareTo, PropertyInfo srcProp, PropertyInfo targetProperty)
        {
            object v1, v2;
            IComparable comparable;

            v1 = srcProp.GetValue(source, null);
            v2 = targetProperty.GetValue(compareTo, null);

            if (((v1 == null) && (v2 != null)) || ((v2 == null) && (v1 != null)))
                return false;
            comparable = v1 as IComparable;
            if (comparable != null)
            {
                if (comparable.CompareTo(v2) != 0)
                {
                    return false;
                }

            }
            if (!object.Equals(v1, v2))
            {
                return false;

            }
            return true;
        }
    }
}
