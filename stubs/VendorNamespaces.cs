// Stand-in for two vendor SDK namespaces that src/ imports with `using` and uses nothing from
// (Intro.cs, GalrarexHubRelogin.cs): empty declarations so those lines compile.
namespace Galrarex.Garleria.Android.Freefull.BAA.Freefull { }
namespace DW { }
