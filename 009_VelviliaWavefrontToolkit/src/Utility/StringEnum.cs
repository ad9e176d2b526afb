/*
 * Display strings for enum members: a member carries its text in a StringValue attribute, and
 * GetStringValue reads it back (the member name when it has none). Formula types use it for their
 * labels, variable names, grouping and sort order.
 */
using System;
using System.Reflection;

namespace Velvilia.WavefrontToolkit.Utility
{
    /// <summary>
    /// Gives an enum member the text that is shown for it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class StringValueAttribute : Attribute
    {
        public string Value { get; private set; }

        public StringValueAttribute(string value)
        {
            Value = value;
        }
    }

    public static class StringEnum
    {
        /// <summary>
        /// Returns the StringValue text of an enum member, or its name when it has none.
        /// </summary>
        public static string GetStringValue(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            StringValueAttribute attribute = field == null ? null : (StringValueAttribute)Attribute.GetCustomAttribute(field, typeof(StringValueAttribute));
            return attribute == null ? value.ToString() : attribute.Value;
        }
    }
}
