using System;
using System.Collections.Generic;

namespace Agilent.Analytical.GC7890.GCLists
{
    internal static class DisplayNames
    {
        /// <summary>The name listed for an id; an unknown id as it is, a missing one as an empty string.</summary>
        internal static string Lookup(Dictionary<string, string> names, string id)
        {
            if (String.IsNullOrEmpty(id))
                return String.Empty;
            string name;
            return names.TryGetValue(id, out name) ? name : id;
        }
    }

    /// <summary>
    /// Display names of the device type ids that the configuration reports for inlets and
    /// detector signals.
    /// </summary>
    public static class DeviceTypeIds
    {
        private static readonly Dictionary<string, string> s_Names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "SSL", "Split/Splitless Inlet" },
            { "MMI", "Multimode Inlet" },
            { "PP", "Purged Packed Inlet" },
            { "COC", "Cool On-Column Inlet" },
            { "PTV", "Programmed Temperature Vaporization Inlet" },
            { "VI", "Volatiles Interface" },
            { "FID", "Flame Ionization Detector" },
            { "TCD", "Thermal Conductivity Detector" },
            { "ECD", "Electron Capture Detector" },
            { "NPD", "Nitrogen Phosphorus Detector" },
            { "FPD", "Flame Photometric Detector" },
        };

        /// <summary>
        /// The display name of a type id; an unknown id is shown as it is, and a missing one as
        /// an empty string.
        /// </summary>
        public static string Display(string typeId)
        {
            return DisplayNames.Lookup(s_Names, typeId);
        }
    }

    /// <summary>
    /// Display names of the valve types that the configuration reports.
    /// </summary>
    public static class ValveTypeIds
    {
        private static readonly Dictionary<string, string> s_Names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "GSV", "Gas Sampling Valve" },
            { "LSV", "Liquid Sampling Valve" },
            { "Switching", "Switching Valve" },
            { "Multiposition", "Multiposition Valve" },
            { "Remote", "Remote Start/Stop Valve" },
            { "Other", "Other Valve" },
        };

        /// <summary>
        /// The display name of a valve type; an unknown type is shown as it is, and a missing one
        /// as an empty string.
        /// </summary>
        public static string Display(string valveType)
        {
            return DisplayNames.Lookup(s_Names, valveType);
        }
    }
}

namespace Agilent.Analytical.Utilities.ExtensionMethods.String
{
    /// <summary>The tab screen imports this namespace of the driver's utilities; nothing in it is used.</summary>
    internal static class NamespacePlaceholder
    {
    }
}
