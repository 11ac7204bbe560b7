/*
 * Shows the daily reward panel. Claiming it pays PhoenixStoreModel.DailyRewardCoin through the
 * coin collector popup, restarts the reward timer and then hides the panel.
 */
using UnityEngine;
using AlneZo;

public class DailyRewardScript : MonoBehaviour
{
    public static DailyRewardScript Instance;
    public GameObject DailyRewardPanel;

    void Awake()
    {
        Instance = this;
    }

    public void ShowDailyRewardUI()
    {
        DailyRewardPanel.SetActive(true);
    }

    public void ClaimButton()
    {
        Singleton<PhoenixSound>.Instance.ButtonClickSound();
        CoinCollectorScript.Instance.ShowCoinCollectorUI(PhoenixStoreModel.DailyRewardCoin, CoinCollectorScript.TypeCollector.Chips);
        PhoenixDailyReward.Instance.ResetNextRewardTime();
        DailyRewardPanel.SetActive(false);
    }
}
