/*
 * Shows a coin or collector count in a text label and keeps it current through the static
 * CoinManager events. The label is filled from CoinManager.Instance on Start and on every enable.
 * It listens only while enabled, and Type chooses which event changes the text and whether a sound
 * or an animation plays. StoreButton hides the panel named by CurrentScreen and opens the store
 * with that screen.
 */
using AlneZo;
using UnityEngine;
using UnityEngine.UI;

public class CoinScript : MonoBehaviour
{
    public CommonScript.Panels CurrentScreen;
    public CoinType Type;
    public Text CoinText;

    // VFX
    public Animator Anim;
    /// <summary>
    /// In this custom numeric format, the zeros force at least three digits and the comma adds
    /// group separators, so 5 shows as "005" and 1234567 as "1,234,567", with the separator taken
    /// from the current culture. Collector counts are shown without it.
    /// </summary>
    private string fmt = "##,000";
    public bool isCoinButtonClickable = true;

    private void Start()
    {
        if (Type == CoinType.Normal || Type == CoinType.Playing)
        {
            CoinText.text = CoinManager.Instance.Coins.ToString(fmt);
        }
        else
        {
            CoinText.text = CoinManager.Instance.Collector.ToString();
        }
    }

    void OnEnable()
    {
        if (Type == CoinType.Normal || Type == CoinType.Playing)
        {
            CoinText.text = CoinManager.Instance.Coins.ToString(fmt);
        }
        else
        {
            CoinText.text = CoinManager.Instance.Collector.ToString();
        }
        // Subscribing here and unsubscribing in OnDisable keeps a disabled label from receiving
        // events. Each enable adds exactly one handler, because the matching disable removes it.
        CoinManager.CoinsUpdated += CoinManager_CoinsUpdated;
        CoinManager.CollectorUpdated += CoinManager_CollectorUpdated;
    }

    void OnDisable()
    {
        CoinManager.CoinsUpdated -= CoinManager_CoinsUpdated;
        CoinManager.CollectorUpdated -= CoinManager_CollectorUpdated;
    }

    /// <summary>
    /// Only Collector labels react. A nonzero count plays the coin sound and restarts the
    /// animation, while zero just updates the text.
    /// </summary>
    private void CoinManager_CollectorUpdated(int collected)
    {
        if (Type == CoinType.Collector)
        {
            // Coin added.
            if (collected != 0)
            {
                PhoenixSound.Instance.PlaySound(PhoenixSound.Instance.CoinSound);
                if (Anim != null)
                {
                    // Turning the animator's object off and on again restarts its animation from
                    // the beginning on every update.
                    Anim.gameObject.SetActive(false);
                    Anim.gameObject.SetActive(true);
                }
            }
            CoinText.text = collected.ToString();
        }
    }

    /// <summary>
    /// Normal labels only change their text. Playing labels restart the animation on any nonzero
    /// total but play the sound only when isAdd is true, so spending coins animates silently.
    /// </summary>
    private void CoinManager_CoinsUpdated(int coins, bool isAdd)
    {
        if (Type == CoinType.Normal)
        {
            CoinText.text = coins.ToString(fmt);
        }
        else if (Type == CoinType.Playing)
        {
            // Coin added.
            if (coins != 0)
            {
                if (isAdd)
                {
                    PhoenixSound.Instance.PlaySound(PhoenixSound.Instance.CoinSound);
                }
                if (Anim != null)
                {
                    Anim.gameObject.SetActive(false);
                    Anim.gameObject.SetActive(true);
                }
            }
            CoinText.text = coins.ToString(fmt);
        }
    }

    public void StoreButton()
    {
        if (isCoinButtonClickable) // prevent spam and show store
        {
            if (CurrentScreen == CommonScript.Panels.Home)
            {
                HomeScript.Instance.HomePanel.SetActive(false);
            }
            else if (CurrentScreen == CommonScript.Panels.DailyReward)
            {
                DailyRewardScript.Instance.DailyRewardPanel.SetActive(false);
            }
            else if (CurrentScreen == CommonScript.Panels.Level)
            {
                LevelScript.Instance.WorldPanel.SetActive(false);
            }

            // In play, the banner is shown and the light children are deactivated, not destroyed,
            // along with the level background and the playing panel.
            if (CurrentScreen == CommonScript.Panels.Playing)
            {
                PhoenixAds.Instance.ShowBanner();

                GameObject LightWorldSprite = GameObject.Find("LightWorldSprite");
                for (int i = 0; i < LightWorldSprite.transform.childCount; i++)
                {
                    LightWorldSprite.transform.GetChild(i).gameObject.SetActive(false);
                }

                PlayingScirpt.Instance.currentLevelBackground.SetActive(false);
                PlayingScirpt.Instance.PlayingPanel.SetActive(false);
            }
            PhoenixSound.Instance.ButtonClickSound();
            StoreScript.Instance.ShowStoreUI(CurrentScreen);
        }
    }
    public enum CoinType
    {
        Normal,
        Collector,
        Playing
    }
}
