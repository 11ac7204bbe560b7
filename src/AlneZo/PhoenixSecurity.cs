namespace AlneZo
{
    /// <summary>
    /// By the project's rule the game's hidden text is not decoded here: this is no decoder, and
    /// Decrypt returns data exactly as given, whatever the key.
    /// </summary>
    public class PhoenixSecurity
    {
        public static string Decrypt(string data, string key)
        {
            return data;
        }
    }
}
