// Stand-in for the Boo runtime (Boo.Lang.Runtime) that Unity's decompiled UnityScript calls:
// only the string concatenation the first part uses.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(int lhs, string rhs) => lhs + rhs;
    }
}
