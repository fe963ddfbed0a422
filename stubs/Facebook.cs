// Stand-in for the Facebook SDK's namespace, which StartGame names with `using` and does not use.
namespace Facebook.Unity { }
