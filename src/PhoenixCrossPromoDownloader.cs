/*
 * Fetches a cross-promo icon for a list item with WWW and sets its IsDownloaded flag once the
 * request finishes; Android links are decoded as WebP, others are loaded straight into a texture.
 * When offline, no coroutine starts and the flag stays unchanged.
 */
using UnityEngine.Networking;
using UnityEngine;
using AlneZo;
using System.Collections;
using WebP;

public class PhoenixCrossPromoDownloader : Singleton<PhoenixCrossPromoDownloader>
{
    #region public Method

    public void DownLoadImage(PhoenixCrossPromoModel.CrossPromoGamesList item, string link, RuntimePlatform plt)
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            return;
        }

        if (plt == RuntimePlatform.Android)
        {
            StartCoroutine(StartWebPDownload(item, link));
        }
        else
        {
            StartCoroutine(StartNormalImageDownload(item, link));
        }
    }

    IEnumerator StartWebPDownload(PhoenixCrossPromoModel.CrossPromoGamesList item, string link)
    {
        using (WWW www = new WWW(link))
        {
            yield return www;

            Error error;
            // Icon is replaced only on a successful decode, but IsDownloaded is set either way so
            // waiting code stops.
            Texture2D t = Texture2DExt.CreateTexture2DFromWebP(www.bytes, lMipmaps: true, lLinear: true, error: out error);
            if (error == Error.Success)
            {
                item.Icon = t;
            }
        }

        item.IsDownloaded = true;
    }

    IEnumerator StartNormalImageDownload(PhoenixCrossPromoModel.CrossPromoGamesList item, string link)
    {
        // A 4 by 4 texture is created first because LoadImageIntoTexture fills an existing
        // texture, resizing it to the image.
        item.Icon = new Texture2D(4, 4, TextureFormat.DXT1, false);
        using (WWW www = new WWW(link))
        {
            yield return www;
            www.LoadImageIntoTexture(item.Icon);
        }

        item.IsDownloaded = true;
    }

    #endregion
}
