// Stand-in for the maker's GarreTix.Common library (not served by any registry): only the members this ribbon calls.
using System.Xml.Linq;

namespace GarreTix.Common.Utils;

public static class XmlUtils {
    /// <summary>The attribute's value, or null when the attribute is missing.</summary>
    public static string GetValue(XAttribute attribute) => attribute?.Value;

    /// <summary>The attribute read as a boolean ("true"/"false", or "1"/"0"), or def when missing or unreadable.</summary>
    public static bool GetBooleanValue(XAttribute attribute, bool def) {
        switch (attribute?.Value.Trim().ToLowerInvariant()) {
            case "true": case "1": return true;
            case "false": case "0": return false;
            default: return def;
        }
    }

    public static string BooleanToString(bool value) => value ? "true" : "false";
}
