/*
 * Singleton indexer that returns display text for a resource key. The base-class lookup is tried
 * first, then this assembly's Resources table. A key missing from both yields the key followed by
 * " not found" rather than null.
 */
using System.Reflection;
using System.Resources;
using JointDesignUtils;

namespace EC3JointDesign
{
    internal class Prompts : PromptsBase
    {
        private Prompts() { }

        private static string LoadString(string ResourceKey)
        {
            string res = LoadString(ResourceKey, true);
            if (res == null)
            {
                res = m_RM.GetString(ResourceKey);
                if (res == null) { res = ResourceKey + " not found"; }
            }
            return res;
        }

        public static Prompts Instance
        {
            get { return m_instance; }
        }

        public string this[string index]
        {
            get
            {
                return LoadString(index);
            }
        }
        private static ResourceManager m_RM = new ResourceManager("EC3JointDesign.Properties.Resources", Assembly.GetExecutingAssembly());
        private static Prompts m_instance = new Prompts();
    }
}
