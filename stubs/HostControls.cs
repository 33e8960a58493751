// Stand-in for the host's control libraries (ASTCONTROLSLib, AxASTCONTROLSLib, AstControlsLib), its application
// (SteelApplication) and DotNetRoots, which the sources import: only DotNetRoots.Extensions.Integration is
// named (by a "using static"); nothing in them is called.

namespace ASTCONTROLSLib
{
    internal static class NamespaceMarker
    {
    }
}

namespace AstControlsLib
{
    internal static class NamespaceMarker
    {
    }
}

namespace AxASTCONTROLSLib
{
    internal static class NamespaceMarker
    {
    }
}

namespace SteelApplication
{
    internal static class NamespaceMarker
    {
    }
}

namespace DotNetRoots.CustomExceptions
{
    internal static class NamespaceMarker
    {
    }
}

namespace DotNetRoots
{
    internal static class NamespaceMarker
    {
    }
}

namespace DotNetRoots.Extensions
{
    /// <summary>Extension methods of the host's .NET roots; none is called.</summary>
    public static class Integration
    {
    }
}
