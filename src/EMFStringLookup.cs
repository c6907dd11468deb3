/*
 * Provides a TypeConverter that turns enum values into display strings taken from EMFNames. Only
 * ConvertTo does its own work. It checks that the target type is string and that the value is an
 * enum, then maps Device_Enum values through a switch with the same pairs as
 * Device_ExtensionMethod.LocalizedString. For anything that switch does not list, including every
 * other enum type, it returns null instead of string.Empty. The class keeps no state, and it never
 * reads the context or culture arguments.
 */
using System;
using Agilent.Analytical.GC7890.Driver.EMFNameSpace;
using System.ComponentModel;
using System.Globalization;

namespace Agilent.Analytical.GC7890.Driver.EMFNameSpace
{
    public class EMFStringLookup : TypeConverter
    {
        #region Method

        /// <summary>
        /// Returns true only when sourceType is exactly System.Enum. Equals compares Type objects,
        /// so a concrete enum type such as Device_Enum gives false.
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
           //Only can convert from Enum
            return sourceType.Equals(typeof(Enum));
        }

        /// <summary>
        /// Requires an exact match on typeof(string), so any other target, including object,
        /// returns false.
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            //Only can convert to string
            return destinationType.Equals(typeof(string));
        }

        public override object ConvertFrom(ITypeDescriptorContext context, 
            CultureInfo culture, object value)
        {

            // No conversion from enums to other types is done here; the call goes to the base
            // TypeConverter and gets its default behavior.
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, 
            CultureInfo culture, object value, Type destinationType)
        {
            // The target type is checked before the value, so a wrong target fails with an
            // ArgumentException naming destinationType even if the value would also be rejected. A
            // null destinationType throws NullReferenceException at Equals.
            if (!destinationType.Equals(typeof(string)))
            {
                throw new ArgumentException("Can only convert to string.", "destinationType");
            }

            // Every C# enum type derives directly from System.Enum, so this check passes any enum
            // value and rejects boxed ints and other types. A null value throws
            // NullReferenceException from GetType before the comparison runs.
            if (!value.GetType().BaseType.Equals(typeof(Enum)))
            {
                throw new ArgumentException("Can only convert an instance of enum.", "value");
            }

            // Only Device_Enum gets names here. Any other enum type passes the check above and
            // reaches return null.
            if (value is Device_Enum)
            {
                Device_Enum Device = (Device_Enum)value;
                switch (Device)
                {
                    case Device_Enum.Front_Inlet:
                        return EMFNames.Front_inlet;
                   
                    case Device_Enum.Back_Inlet:
                        return EMFNames.Back_inlet;
                   
                    case Device_Enum.Front_Detector:
                        return EMFNames.Front_detector;
                   
                    case Device_Enum.Back_Detector:
                        return EMFNames.Back_detector;
                   
                    case Device_Enum.Third_Detector:
                        return EMFNames.Third_detector;
                   
                    case Device_Enum.Fourth_Detector:
                        return EMFNames.Fourth_detector;
                   
                    case Device_Enum.Column1:
                        return EMFNames.Column_1;
                   
                    case Device_Enum.Column2:
                        return EMFNames.Column_2;
                   
                    case Device_Enum.Column3:
                        return EMFNames.Column_3;
                   
                    case Device_Enum.Column4:
                        return EMFNames.Column_4;
                   
                    case Device_Enum.Column5:
                        return EMFNames.Column_5;
                   
                    case Device_Enum.Column6:
                        return EMFNames.Column_6;
                   
                    case Device_Enum.Valve1:
                        return EMFNames.Valve1;
                   
                    case Device_Enum.Valve2:
                        return EMFNames.Valve2;
                    
                    case Device_Enum.Valve3:
                        return EMFNames.Valve3;
                    
                    case Device_Enum.Valve4:
                        return EMFNames.Valve4;
                   
                    case Device_Enum.Valve5:
                        return EMFNames.Valve5;
                    
                    case Device_Enum.Valve6:
                        return EMFNames.Valve6;
                    
                    case Device_Enum.Valve7:
                        return EMFNames.Valve7;
                   
                    case Device_Enum.Valve8:
                        return EMFNames.Valve8;
                   
                    case Device_Enum.Valve9:
                        return EMFNames.Valve9;
                    
                    case Device_Enum.Valve10:
                        return EMFNames.Valve10;
                   
                    case Device_Enum.Valve11:
                        return EMFNames.Valve11;
                   
                    case Device_Enum.Valve12:
                        return EMFNames.Valve12;
                   
                    case Device_Enum.Front_Injector:
                        return EMFNames.Front_injector;
                   
                    case Device_Enum.Back_Injector:
                        return EMFNames.Back_injector;
                   
                    case Device_Enum.Back_Headspace:
                        return EMFNames.BackHeadspace;
                    
                    case Device_Enum.Front_Headspace:
                        return EMFNames.FrontHeadspace;
                    
                    // UserDefined, Instrument, Mass_Spec and any number that matches no member end
                    // here. They break out of the switch and reach return null.
                    default:
                        break;
                }
            }

            // Null, not string.Empty, marks an unmapped value, so callers that display the result
            // must handle null.
            return null;
        }
        #endregion
    }
}
