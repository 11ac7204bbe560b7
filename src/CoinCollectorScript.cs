using UnityEngine;
using AlneZo;

/// <summary>
/// The coin collector popup: it opens while CoinManager plays the collector animation for the
/// coins paid, and closes when the animation ends.
/// </summary>
public class CoinCollectorScript : MonoBehaviour
{
    public static CoinCollectorScript Instance;
    public GameObject CoinCollectorPanel;

    /// <summary>
    /// CoinManager's collector animation: 0.2 s, up to ten 0.15 s steps, then 0.2 s.
    /// </summary>
    private const float CollectorAnimSec = 0.2f + 10 * 0.15f + 0.2f;

    public enum TypeCollector
    {
        Chips
    }

    void Awake()
    {
        Instance = this;
    }

    public void ShowCoinCollectorUI(int coins, TypeCollector type, int x = 0)
    {
        CoinCollectorPanel.SetActive(true);
        CoinManager.Instance.AddCoins(coins);
        Invoke("CloseCoinCollectorUI", CollectorAnimSec);
    }

    public void CloseCoinCollectorUI()
    {
        CoinCollectorPanel.SetActive(false);
    }
}
