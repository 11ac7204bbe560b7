/*
 * Exposes a read-only static Build string, returned from 坱.圐 on each get.
 */
namespace AudienceNetwork
{
    public class SdkVersion
    {
        public static string Build
        {
            get
            {
                return 坱.圐;
            }
        }
    }
}
