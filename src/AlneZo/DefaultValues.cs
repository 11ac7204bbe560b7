namespace AlneZo
{
    /// <summary>
    /// Reads stored text as a type: the value when it reads as that type, else the default read the
    /// same way, else 0, false or "".
    /// </summary>
    public static class DefaultValues
    {
        public static int Int(string value, string defaultValue)
        {
            int result;
            if (int.TryParse(value, out result))
            {
                return result;
            }
            int.TryParse(defaultValue, out result);
            return result;
        }

        public static int Int(string value, int defaultValue)
        {
            int result;
            return int.TryParse(value, out result) ? result : defaultValue;
        }

        /// <summary>
        /// Reads true/yes and false/no in any case.
        /// </summary>
        public static bool Bool(string value, string defaultValue)
        {
            bool result;
            if (ReadBool(value, out result))
            {
                return result;
            }
            ReadBool(defaultValue, out result);
            return result;
        }

        public static string String(string value, string defaultValue)
        {
            if (!string.IsNullOrEmpty(value))
            {
                return value;
            }
            return defaultValue ?? string.Empty;
        }

        private static bool ReadBool(string value, out bool result)
        {
            string text = (value ?? string.Empty).Trim().ToLowerInvariant();
            result = text == "true" || text == "yes";
            return result || text == "false" || text == "no";
        }
    }
}
