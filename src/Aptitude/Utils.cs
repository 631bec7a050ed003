// RT1 imports this type statically, and JJ3 the two namespaces below; nothing of them is used.
namespace Aptitude
{
    public static class Utils
    {
    }
}

namespace Aptitude.Casino
{
}

namespace Aptitude.Casino.Common
{
}
