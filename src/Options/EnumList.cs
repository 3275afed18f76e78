/*
 * Builds display lists of an enum's values paired with descriptions for options UIs. Each
 * description comes from the value's DescriptionAttribute, used as a resource key when a
 * ResourceManager is given. When there is no attribute, the value's name is used instead.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using Mars.Common;
using ImageProcessorModule;
using Mars.inPhoto.Core.Processing;

namespace Mars.inPhoto.Core.Options
{
    public class EnumItem<T>
    {
        private T enumParameter;

        public T EnumParameter
        {
            get { return enumParameter; }
            set { enumParameter = value; }
        }
        private string description;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public EnumItem(T enumParameter, string description)
        {
            this.enumParameter = enumParameter;
            this.description = description;
        }
    }

    public class EnumList<T>
    {
        /// <summary>
        /// Values come in Enum.GetValues order. Enum.GetValues throws if T is not an enum type.
        /// </summary>
        public static IList<EnumItem<T>> GetEnumItemList(ResourceManager rm)
        {
            IList<EnumItem<T>> result = new List<EnumItem<T>>();
            foreach (T value in Enum.GetValues(typeof(T)))
            {
                string description = GetEnumParameterDescription(value, rm);
                EnumItem<T> item = new EnumItem<T>(value, description);
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Falls back step by step. With no attribute, it returns the value's name. With a null rm
        /// or an empty key, it returns the key. If the lookup gives null or empty, it returns the
        /// key. For example, [Description("Key")] with no matching resource yields "Key".
        /// </summary>
        private static string GetEnumParameterDescription(T enumItem, ResourceManager rm)
        {
            FieldInfo fi = enumItem.GetType().GetField(enumItem.ToString());
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length == 0)
            {
                return enumItem.ToString();
            }

            var resourceKey = attributes[0].Description;
            if (rm == null || string.IsNullOrEmpty(resourceKey))
                return resourceKey;

            var result = rm.GetString(resourceKey);
            if (string.IsNullOrEmpty(result))
            {
                return resourceKey;
            }

            return result;
        }
    }
}
