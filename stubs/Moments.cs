// Stand-in for the string helper of the Moments library: Fmt formats as string.Format does.
namespace Moments
{
    public static class Extensions
    {
        public static string Fmt(this string format, params object[] args)
        {
            return string.Format(format, args);
        }
    }
}
