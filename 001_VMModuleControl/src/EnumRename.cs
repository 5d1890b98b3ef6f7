/*
 * Lets enum members carry a display label through an attribute. It returns that label for one
 * value, or the labels of every member of an enum type in the order Enum.GetValues yields them.
 * Members without the attribute fall back to their own name.
 */
using Apps.Localization;
using System;
using System.Reflection;
using System.Collections.Generic;

namespace VM.ModuleControl
{
    /// <summary>
    /// 枚举名称映射
    /// </summary>
    public class EnumRemarkAttribute : Attribute
    {
        public EnumRemarkAttribute(string remark)
        {
            this.Remark = remark;
        }

        public string Remark { get; }
    }

    public static class SysEnumExtension
    {
        public static string GetRemark(this Enum value)
        {
            Type type = value.GetType();
            // Looks up the field named by ToString. A combined flags value or an undefined number
            // gives text that no field has, so field is null and that plain text is returned.
            FieldInfo field = type.GetField(value.ToString());
            //对单个字段值判断
            if (field != null && field.IsDefined(typeof(EnumRemarkAttribute), true))
            {
                EnumRemarkAttribute attribute = (EnumRemarkAttribute)field.GetCustomAttribute(typeof(EnumRemarkAttribute), true);
                return attribute.Remark;
            }
            else
            {
                return value.ToString();
            }
        }

        public static IList<string> GetRemarks(Type type)
        {
            List<string> Remarks = new List<string>();
            try
            {
                foreach (object obj in Enum.GetValues(type))
                {
                    Enum enumValue = obj as Enum;
                    if (enumValue != null)
                    {
                        Remarks.Add(enumValue.GetRemark());
                    }
                }
            }
            catch (Exception)
            {
                // Enum.GetValues throws when type is not an enum; the list collected so far, empty
                // in that case, is returned.
                return Remarks;
            }
            return Remarks;
        }
    }
}
