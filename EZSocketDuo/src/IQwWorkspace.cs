/*
 * Defines a workspace type that inherits the Gxw2 workspace unchanged.
 */
using Gxw2XmlParser;

namespace EZSocketDuo
{
    public class IQwWorkspace : Gxw2Workspace
    {
        public IQwWorkspace()
        {
        }
    }
}
