namespace AlneZo
{
    /// <summary>
    /// The decryption of the game's hidden data. Its keys are not in this repository, and Decrypt
    /// hands back the data it is given, whatever the key.
    /// </summary>
    public class PhoenixSecurity
    {
        public static string Decrypt(string data, string key)
        {
            return data;
        }
    }
}
