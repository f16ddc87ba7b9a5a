// Stand-in for the uniSWF namespaces (uniSWF, the Flash player plug-in for Unity; the SWF art is missing) that the
// project only names in using lines; a namespace exists only with a type in it, hence one marker each.
namespace pumpkin.anim { internal static class NamespaceMarker { } }
namespace pumpkin.animations { internal static class NamespaceMarker { } }
namespace pumpkin.display.containers { internal static class NamespaceMarker { } }
namespace pumpkin.filesystem { internal static class NamespaceMarker { } }
namespace pumpkin.flash { internal static class NamespaceMarker { } }
namespace pumpkin.managers { internal static class NamespaceMarker { } }
namespace pumpkin.media { internal static class NamespaceMarker { } }
namespace pumpkin.sound { internal static class NamespaceMarker { } }
namespace pumpkin.utils { internal static class NamespaceMarker { } }
namespace pumpkin.xml { internal static class NamespaceMarker { } }
