// Stand-in for MvvmCross (package not served here): namespaces of the package that the app's files
// import (`using MvvmCross.Navigation;` ...) without using anything from them. A namespace exists in
// an assembly only through a type, hence one internal, empty type each.
namespace MvvmCross.Binding.Bindings { internal static class NamespaceMarker { } }
namespace MvvmCross.Binding.Extensions { internal static class NamespaceMarker { } }
namespace MvvmCross.Converters { internal static class NamespaceMarker { } }
namespace MvvmCross.Localization { internal static class NamespaceMarker { } }
namespace MvvmCross.Logging { internal static class NamespaceMarker { } }
namespace MvvmCross.Navigation { internal static class NamespaceMarker { } }
namespace MvvmCross.Navigation.EventArguments { internal static class NamespaceMarker { } }
namespace MvvmCross.Plugin.Messenger { internal static class NamespaceMarker { } }
namespace MvvmCross.UI { internal static class NamespaceMarker { } }
