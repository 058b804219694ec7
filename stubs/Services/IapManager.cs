// Stand-in for the in-app billing service: every purchase is answered unpaid, and nothing is restored.
using System.Collections;
using UnityEngine;

public class IapManager : Singleton<IapManager>
{
    static readonly string[] products =
    {
        "no_ads", "beginner_package", "green_package", "coin_small", "coin_middle", "coin_big",
        "gem_package", "red_gem", "yellow_gem", "blue_gem", "green_gem"
    };

    public bool DUCK_NOADS = false;

    /// <summary>
    /// What the store answers. It stays false; only a test may set it to stand for a paid store.
    /// </summary>
    [System.NonSerialized]
    public bool answersPaid;

    /// <summary>
    /// The store answers the purchase event half a second later, as a store dialog would.
    /// </summary>
    public void buy(int index, Percent.BoolEvent onPurchase, bool consumable)
    {
        StartCoroutine(Answer(products[index], onPurchase, answersPaid));
    }

    IEnumerator Answer(string product, Percent.BoolEvent onPurchase, bool paid)
    {
        yield return new WaitForSeconds(0.5f);
        System.Console.WriteLine("billing: " + product + (paid ? " paid" : " unpaid"));
        onPurchase.Invoke(paid);
    }

    public void RestorePurchases()
    {
        System.Console.WriteLine("billing: restore found no purchases");
    }
}
