// Stand-in for the Advance Steel .NET API namespaces (Autodesk.AdvanceSteel.*) that the sources import without
// calling anything from them; each namespace holds one internal marker so that the imports resolve.

namespace Autodesk.AdvanceSteel.CADAccess.Types
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.CADAccess
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.CADAux
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.Connection
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.Dialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DocumentManagement.AssemblyInfo
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DocumentManagement.Persistence
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DocumentManagement.QueryObject
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DocumentManagement.Transaction
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DotNetRoots.ApplicationInterface
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DotNetRoots.AstEx
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DotNetRoots.CommonLayer
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DotNetRoots.Exceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DotNetRoots.Lib
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DotNetRoots.RCWrappers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DotNetRoots.RunTimeManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DotNetRoots.Units
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DotNetRoots.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DotNetRoots.Utility
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.DotNetRoots
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.Geometry
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.ModelAdministration
{
    internal static class NamespaceMarker
    {
    }
}

namespace Autodesk.AdvanceSteel.Modelling
{
    internal static class NamespaceMarker
    {
    }
}
