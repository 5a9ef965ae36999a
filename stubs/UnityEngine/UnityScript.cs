// Plain stand-in for the two pieces of UnityScript's runtime that the converted scripts call.
namespace UnityScript.Lang
{
    public class Array
    {
        readonly int length;
        public Array(int length) { this.length = length; }

        // A built-in array of that many empty slots of the given type.
        public System.Array ToBuiltin(System.Type type) => System.Array.CreateInstance(type, length);
    }
}

public static class UnityBuiltins
{
    public static int parseInt(string value) => int.Parse(value);
}
