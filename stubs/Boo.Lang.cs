// Stand-in for the Boo.Lang runtime that the scripts' compiler linked: op_Addition is how it wrote
// "text" + value, joining its two operands as text.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(object lhs, object rhs)
        {
            return string.Concat(lhs, rhs);
        }
    }
}
