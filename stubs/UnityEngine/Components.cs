// Stand-in for the Unity engine (not rebuilt): cameras, canvases, lights, animators, 2D colliders,
// sprites, text assets, textures (pixels kept in memory, PNG/JPEG through SkiaSharp), audio and
// WWW. The renderer is not rebuilt: a camera renders a blank image.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using SkiaSharp;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera of an active object.</summary>
        public static Camera main
        {
            // Any enabled camera found in the scene is returned, whatever its tag, unlike Unity,
            // which returns only the first enabled camera tagged MainCamera.
            get { return FindObjectOfType<Camera>(); }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float unitsPerPixel = orthographicSize * 2f / Screen.height;
            // Every camera is treated as orthographic with no rotation, unlike Unity, which maps
            // through the camera's full projection and orientation.
            return new Vector3(p.x + (position.x - Screen.width / 2f) * unitsPerPixel, p.y + (position.y - Screen.height / 2f) * unitsPerPixel, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float pixelsPerUnit = Screen.height / (orthographicSize * 2f);
            return new Vector3(Screen.width / 2f + (position.x - p.x) * pixelsPerUnit, Screen.height / 2f + (position.y - p.y) * pixelsPerUnit, position.z - p.z);
        }

        public void Render()
        {
            if (targetTexture != null)
            {
                targetTexture.Clear();
            }
        }
    }

    /// <summary>
    /// A canvas drawn by a camera: each frame the host lays it over that camera's view, one canvas
    /// unit to a screen pixel, its origin at the view's centre.
    /// </summary>
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Animator : Behaviour
    {
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which switches the animator to the named state.
        /// </summary>
        public void Play(string stateName)
        {
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public bool isTrigger;

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position + (Vector3)offset, Vector3.zero); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        public override Bounds bounds
        {
            get { return new Bounds(transform.position + (Vector3)offset, Transform.Scale(transform.lossyScale, new Vector3(size.x, size.y, 0f))); }
        }
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }
    }

    public enum TextureFormat
    {
        RGB24,
        RGBA32,
        DXT1
    }

    public class Texture : Object
    {
        /// <summary>Pixels, 4 bytes each (RGBA), row 0 at the top.</summary>
        internal byte[] rgba = new byte[0];
        internal int pixelWidth;
        internal int pixelHeight;

        public virtual int width
        {
            get { return pixelWidth; }
        }

        public virtual int height
        {
            get { return pixelHeight; }
        }

        internal void SetRgba(int w, int h, byte[] pixels)
        {
            pixelWidth = w;
            pixelHeight = h;
            rgba = pixels;
        }

        internal void Clear()
        {
            rgba = new byte[pixelWidth * pixelHeight * 4];
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            // The format and mip-chain arguments are ignored: pixels are always stored as four
            // RGBA bytes each.
            SetRgba(width, height, new byte[width * height * 4]);
        }

        /// <summary>Copies pixels from the active render texture (source's y counts from the bottom).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            RenderTexture from = RenderTexture.active;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int sx = (int)source.x + x, sy = from.height - 1 - ((int)source.y + y);
                    int dx = destX + x, dy = height - 1 - (destY + y);
                    if (sx < from.width && sy >= 0 && dx < width && dy >= 0)
                    {
                        Buffer.BlockCopy(from.rgba, (sy * from.width + sx) * 4, rgba, (dy * width + dx) * 4, 4);
                    }
                }
            }
        }

        public void Apply()
        {
        }

        public bool LoadImage(byte[] data)
        {
            using (SKBitmap bitmap = SKBitmap.Decode(data))
            {
                if (bitmap == null)
                {
                    return false;
                }
                using (SKBitmap converted = bitmap.Copy(SKColorType.Rgba8888))
                {
                    SetRgba(converted.Width, converted.Height, converted.Bytes);
                }
                return true;
            }
        }

        public byte[] EncodeToPNG()
        {
            SKImageInfo info = new SKImageInfo(width, height, SKColorType.Rgba8888, SKAlphaType.Unpremul);
            using (SKBitmap bitmap = new SKBitmap(info))
            {
                System.Runtime.InteropServices.Marshal.Copy(rgba, 0, bitmap.GetPixels(), rgba.Length);
                using (SKData png = bitmap.Encode(SKEncodedImageFormat.Png, 100))
                {
                    return png.ToArray();
                }
            }
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            SetRgba(width, height, new byte[width * height * 4]);
        }

        public static RenderTexture GetTemporary(int width, int height)
        {
            // Each call makes a new texture and ReleaseTemporary does nothing, unlike Unity, which
            // pools temporary render textures for reuse.
            return new RenderTexture(width, height, 24);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>The speaker is not rebuilt: a source keeps what it was asked to play.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        private bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            // Once started, isPlaying stays true until Stop is called, unlike Unity, where a clip
            // that does not loop stops playing when it ends.
            playing = clip != null;
        }

        public void Stop()
        {
            playing = false;
        }

        /// <summary>
        /// Does nothing in this stub, unlike Unity, which plays the clip once over the source's own
        /// clip.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot)
        {
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    /// <summary>Downloads its address with HttpClient (http, https and file addresses).</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly Task<byte[]> download;

        public WWW(string url)
        {
            download = Fetch(url);
        }

        private static Task<byte[]> Fetch(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                return Task.FromResult(new byte[0]);
            }
            if (uri.IsFile)
            {
                return Task.Run(() => File.Exists(uri.LocalPath) ? File.ReadAllBytes(uri.LocalPath) : new byte[0]);
            }
            return Client.GetByteArrayAsync(uri).ContinueWith(t => t.Status == TaskStatus.RanToCompletion ? t.Result : new byte[0]);
        }

        public override bool keepWaiting
        {
            get { return !download.IsCompleted; }
        }

        public byte[] bytes
        {
            get { return download.Result; }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            texture.LoadImage(bytes);
        }

        public void Dispose()
        {
        }
    }
}
