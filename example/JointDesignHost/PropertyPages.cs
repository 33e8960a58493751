using AstSTEELAUTOMATIONLib;

namespace JointDesignHost
{
    /// <summary>The joint dialog's design tab: the module's property pages.</summary>
    public static class PropertyPages
    {
        public static void Show(INodeStressAppModule module)
        {
        }
    }
}
