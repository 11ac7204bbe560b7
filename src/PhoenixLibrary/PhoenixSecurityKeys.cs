namespace PhoenixLibrary
{
    /// <summary>
    /// The key that PhoenixSecurity.Decrypt is given for the API addresses. The key is not in this
    /// repository, so it is empty.
    /// </summary>
    public static class PhoenixSecurityKeys
    {
        public static string toolKey = string.Empty;
    }
}
