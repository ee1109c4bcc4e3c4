/*
 * Credits coins that enter this trigger to the player's totals and removes them from play. Gold
 * and tokens are deactivated unless flagged for destruction, while gems and tickets are always
 * destroyed. Each branch refreshes whichever of the hammer, materials or spinner panels currently
 * exists.
 */
using UnityEngine;

public class Collector : MonoBehaviour {

    private void OnTriggerEnter2D(Collider2D coll) {
        // Disabled first so that the same coin cannot trigger a second credit before it is
        // removed.
        coll.enabled = false;
        CoinController coin = coll.GetComponent<CoinController>();
        switch (coin.coinType) {
            case CoinController.CoinType.Gold:
                GlobalManager.Instance.AddGold(coin.value);
                if (HammerManager.Instance != null) HammerManager.Instance.UpdateUI();
                if (MaterialsManager.Instance != null) MaterialsManager.Instance.ButtonUI();

                // Deactivating keeps the coin object for reuse, as the pool in CoinSpawner does;
                // coins flagged hasToDestroy are destroyed instead.
                if (coin.hasToDestroy == false)
                    coll.gameObject.SetActive(false);
                else
                    Destroy(coll.gameObject);
                break;
            case CoinController.CoinType.Gem:
                // Gems are always destroyed, matching CoinSpawner, which instantiates them instead
                // of taking them from a pool.
                GlobalManager.Instance.AddGems(coin.value);
                if (Spiner.Instance != null) Spiner.Instance.UpdateUI();
                Destroy(coll.gameObject);
                break;
            case CoinController.CoinType.Ticket:
                GlobalManager.Instance.AddTickets(coin.value);
                if (Spiner.Instance != null) Spiner.Instance.UpdateUI();
                Destroy(coll.gameObject);
                break;
            case CoinController.CoinType.Token:
                GlobalManager.Instance.AddTokens(coin.value);
                if (HammerManager.Instance != null) HammerManager.Instance.UpdateUI();
                if (MaterialsManager.Instance != null) MaterialsManager.Instance.ButtonUI();

                if (coin.hasToDestroy == false)
                    coll.gameObject.SetActive(false);
                else
                    Destroy(coll.gameObject);
                break;
        }
    }
}
