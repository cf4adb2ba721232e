// Stand-in for the maker's GarreTix.Common library (not served by any registry): only the members this ribbon calls.
namespace GarreTix.Common.Utils;

public static class Framework {
    public static bool IsRunningOnMono() => System.Type.GetType("Mono.Runtime") != null;
}
