// Stand-in for the UnityScript.Lang runtime that the scripts' compiler linked: an array's length
// and parseInt.
namespace UnityScript.Lang
{
    public static class Extensions
    {
        public static int get_length(System.Array array)
        {
            return array.Length;
        }
    }

    public static class UnityBuiltins
    {
        // Truncates toward zero, as a cast to int does.
        public static int parseInt(float value)
        {
            return (int)value;
        }
    }
}
