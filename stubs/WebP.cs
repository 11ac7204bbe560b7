// Stand-in for the WebP decoding plug-in: decodes WebP bytes with SkiaSharp into a Texture2D.
using SkiaSharp;
using UnityEngine;

namespace WebP
{
    public enum Error
    {
        Success,
        DecodingError
    }

    public static class Texture2DExt
    {
        /// <summary>
        /// Bytes that are not a WebP image give DecodingError and null. Mipmaps and linear colour
        /// make no difference here.
        /// </summary>
        public static Texture2D CreateTexture2DFromWebP(byte[] lData, bool lMipmaps, bool lLinear, out Error error)
        {
            error = Error.DecodingError;
            if (lData == null || lData.Length == 0)
            {
                return null;
            }
            using (SKCodec codec = SKCodec.Create(new SKMemoryStream(lData)))
            {
                if (codec == null || codec.EncodedFormat != SKEncodedImageFormat.Webp)
                {
                    return null;
                }
                SKImageInfo info = new SKImageInfo(codec.Info.Width, codec.Info.Height, SKColorType.Rgba8888, SKAlphaType.Unpremul);
                using (SKBitmap bitmap = SKBitmap.Decode(codec, info))
                {
                    if (bitmap == null)
                    {
                        return null;
                    }
                    Texture2D texture = new Texture2D(info.Width, info.Height);
                    texture.SetRgba(info.Width, info.Height, bitmap.Bytes);
                    error = Error.Success;
                    return texture;
                }
            }
        }
    }
}
