/*
 * Tests, sets and clears bits in T by unboxing it as int, combining bitwise and boxing back; T
 * must unbox as int, such as an int-backed enum, or the casts throw.
 */
namespace Telmetec.Flags
{
    public static class cls_Flags
    {
        public static bool IsSet<T>(T flags, T flag) where T : struct
        {
            int flagsValue = (int)(object)flags;
            int flagValue = (int)(object)flag;

            // Any shared bit counts: flags 2 with flag 6 gives 2, so true.
            return (flagsValue & flagValue) != 0;
        }

        public static void Set<T>(ref T flags, T flag) where T : struct
        {
            int flagsValue = (int)(object)flags;
            int flagValue = (int)(object)flag;

            flags = (T)(object)(flagsValue | flagValue);
        }

        public static void Unset<T>(ref T flags, T flag) where T : struct
        {
            int flagsValue = (int)(object)flags;
            int flagValue = (int)(object)flag;

            flags = (T)(object)(flagsValue & (~flagValue));
        }
    }
}
