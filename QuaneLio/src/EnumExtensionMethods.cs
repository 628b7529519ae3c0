/*
 * Turns an enum value into display text: the Description attribute on its field when one is
 * present, else the value's own name from ToString.
 */
using System;
using System.ComponentModel;

namespace QuaneLio
{

    public static class EnumExtensionMethods
    {
        public static string GetEnumDescription(this System.Enum enumValue)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])
              enumValue.GetType().GetField(enumValue.ToString())
              .GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length == 0)
                return enumValue.ToString();
            return attributes[0].Description;
        }

    }
}
