// Stand-in for two vendor SDK namespaces that src/ imports with `using` and uses nothing from
// (Intro.cs, GalrarexHubRelogin.cs). A namespace reaches another assembly only through a type in it,
// hence the one empty internal type in each.
namespace Galrarex.Garleria.Android.Freefull.BAA.Freefull { internal static class VendorNamespace { } }
namespace DW { internal static class VendorNamespace { } }
