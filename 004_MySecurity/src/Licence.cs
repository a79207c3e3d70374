/*
 * Holds process-wide licence state as plain static fields: a licensed flag, the key and the email,
 * with no logic of its own.
 */
using CustomFunctions;

namespace MySecurity
{
    public static class Licence
    {
        public static bool Licenced;
        public static string LicenceKey;
        public static string Email;
    }
}
