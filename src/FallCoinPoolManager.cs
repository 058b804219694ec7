using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Coins that fall from a star of the end panel: each falls fallDistance and goes back to the pool.
/// </summary>
public class FallCoinPoolManager : MonoBehaviour
{
    public RectTransform poolObject;
    public List<RectTransform> poolList;
    public float spreadX = 160f;
    public float fallDistance = 1104f;
    public float fallTime = 1f;

    public void FallCoins(int count)
    {
        for (int i = 0; i < count; i++)
        {
            RectTransform coin = PopObject();
            coin.anchoredPosition = new Vector2(Random.Range(-spreadX, spreadX), 0);
            coin.gameObject.SetActive(true);
            coin.DOAnchorPosY(-fallDistance, fallTime).SetRelative().SetEase(Ease.InQuart).SetDelay(Random.Range(0f, 0.3f)).OnComplete(() =>
            {
                PushObject(coin);
            });
        }
    }

    /// <summary>
    /// Reuses the oldest pooled coin, or copies poolObject under this transform.
    /// </summary>
    RectTransform PopObject()
    {
        RectTransform coin;
        if (poolList.Count == 0)
        {
            coin = Instantiate(poolObject.gameObject).GetComponent<RectTransform>();
            coin.SetParent(transform, false);
        }
        else
        {
            coin = poolList[0];
            poolList.RemoveAt(0);
        }
        return coin;
    }

    void PushObject(RectTransform coin)
    {
        coin.gameObject.SetActive(false);
        poolList.Add(coin);
    }
}
