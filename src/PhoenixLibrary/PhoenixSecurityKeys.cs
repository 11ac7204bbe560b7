namespace PhoenixLibrary
{
    /// <summary>
    /// The key that PhoenixSecurity.Decrypt is given for the API addresses. Like the other hidden
    /// keys it stays empty.
    /// </summary>
    public static class PhoenixSecurityKeys
    {
        public static string toolKey = string.Empty;
    }
}
