using System.IO;
using NativeServices;
using UnityEngine;

namespace AlneZo
{
    /// <summary>
    /// Shares text or an image: on Android through AndroidNativeShare, elsewhere through the
    /// phone's share sheet.
    /// </summary>
    public class MobileNativeShare
    {
        public static void ShareText(string text)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidNativeShare.ShareTextOrURL(text);
            }
            else
            {
                ShareSheet.ShareText(text);
            }
        }

        /// <summary>
        /// The texture is written as a PNG named fileName under persistentDataPath, and that file
        /// is shared.
        /// </summary>
        public static void ShareTexture2D(Texture2D texture, string fileName, string message, string subject)
        {
            string imagePath = Path.Combine(Application.persistentDataPath, fileName);
            File.WriteAllBytes(imagePath, texture.EncodeToPNG());
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidNativeShare.ShareImage(imagePath, message, subject);
            }
            else
            {
                ShareSheet.ShareImage(imagePath, message, subject);
            }
        }
    }
}
