/*
 * Spawns the visible gold, gem, ticket, token and stone pickups, after first adding the whole
 * amount to GlobalManager's hidden totals. One scene instance copies its spawn points into static
 * fields and builds the gold and token pools in Start, so the static entry points rely on that
 * Start having run. Each drop splits the amount over a random or floored count of pickups, with
 * the remainder on the last one. The overloads that take a position hand the work to coroutines on
 * the instance, which spawn one pickup per interval at that point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CoinSpawner : MonoBehaviour {

    /// <summary>
    /// Holds the first instance to wake; later copies destroy their own GameObject.
    /// </summary>
    private static CoinSpawner Instance = null;

    public Transform goldSpawnPoint;
    public static Transform _goldSpawnPoint;
    public Transform gemsSpawnPoint;
    public static Transform _gemsSpawnPoint;
    public Transform extraSpawnPoint;
    public static Transform _extraSpawnPoint;
    public Transform tokensSpawnPoint;
    public static Transform _tokensSpawnPoint;

    private static ObjectPool gold;
    private static ObjectPool tokens;
    /// <summary>
    /// Set while a stone is in play so that Stone creates only one; StoneReceived or Reset clears
    /// it.
    /// </summary>
    private static bool isStoneCreated;

    private void Awake() {
        if (Instance == null) {
            Instance = this;
        }
        else {
            Destroy(gameObject);
        }
    }

    private void Start() {
        _goldSpawnPoint = goldSpawnPoint;
        _gemsSpawnPoint = gemsSpawnPoint;
        _extraSpawnPoint = extraSpawnPoint;
        _tokensSpawnPoint = tokensSpawnPoint;

        gold = new ObjectPool("Gold", _goldSpawnPoint, 30, true);
        tokens = new ObjectPool("Token", _tokensSpawnPoint, 10, true);
    }

    public static void Gold(float coinAmount, bool aLot = false) {
        if (coinAmount <= 0) return;
        GlobalManager.Instance.AddHiddenGold(coinAmount);

        int max = 4, min = 2;
        if (aLot == true) {
            // Large drops take a count range of 8 to 15, capped by the floored amount. For
            // example, 20 gives Range(8, 15), which is 8 to 14 pickups.
            max = (coinAmount > 15) ? 15 : Mathf.FloorToInt(coinAmount);
            min = (coinAmount > 8) ? 8 : Mathf.FloorToInt(coinAmount);
        }
        else max = (coinAmount > 4) ? 5 : Mathf.FloorToInt(coinAmount);

        // With amounts below 2 the range can collapse or invert, so amount may be 0 or equal min;
        // when min equals max, Range returns min.
        int amount = UnityEngine.Random.Range(min, max);

        for (int i = 0; i < amount; i++) {
            // The amount is split evenly with the remainder on the last pickup. For example, 10
            // over 3 gives 3, 3 and 3 + 1, which sums back to 10.
            float price = Mathf.Floor(coinAmount / amount);
            if (i == amount - 1) price += coinAmount % amount;
            GameObject coin = gold.GetPooledObject(_goldSpawnPoint);
            // An empty pool skips that pickup's share, but the hidden total already holds the full
            // amount.
            if (coin != null) {
                Rigidbody2D rb = coin.GetComponent<Rigidbody2D>();
                // A random upward launch, tilted at most 0.4 sideways, with a force between 800
                // and 1200.
                rb.AddForce(new Vector2(UnityEngine.Random.Range(-0.4f, 0.4f), 1) * UnityEngine.Random.Range(800f, 1200f));
                rb.GetComponent<CoinController>().SetAmount(price, CoinController.CoinType.Gold);
                coin.transform.SetAsLastSibling();
            }
        }

        AudioManager.Instance.Play("AddGold", false, false);
    }

    public static void Gold(float coinAmount, Vector3 position, bool aLot = false) {
        if (coinAmount <= 0) return;
        GlobalManager.Instance.AddHiddenGold(coinAmount);

        GameObject prefab = ObjectLoader.LoadOtherObject("Gold");
        // Above 10, the count is Range(5, 10), which is 5 to 9 pickups. Otherwise it is Range(1,
        // floor(amount)), so 4 gives 1 to 3 pickups.
        int amount = UnityEngine.Random.Range((coinAmount > 10) ? 5 : 1, (coinAmount > 10) ? 10 : Mathf.FloorToInt(coinAmount));

        // Pickups appear one every 0.05 seconds of real time at the given position.
        Instance.Spawner(position, prefab, amount, coinAmount, 0.05f);

        AudioManager.Instance.Play("AddGold", false, false);
    }

    public static void Gems(float coinAmount) {
        if (coinAmount <= 0) return;
        GlobalManager.Instance.AddHiddenGems(coinAmount);

        GameObject prefab = ObjectLoader.LoadOtherObject("Gema");

        // 12 gems give Range(5, 12), which is 5 to 11 pickups; 30 gems give Range(5, 20).
        int amount = UnityEngine.Random.Range((coinAmount > 5) ? 5 : Mathf.FloorToInt(coinAmount), (coinAmount > 20) ? 20 : Mathf.FloorToInt(coinAmount));

        for (int i = 0; i < amount; i++) {
            float price = Mathf.Floor(coinAmount / amount);
            if (i == amount - 1) price += coinAmount % amount;
            // Gems are instantiated rather than pooled, and they start under the gem spawn point.
            Rigidbody2D coin = Instantiate(prefab, _gemsSpawnPoint, false).GetComponent<Rigidbody2D>();
            coin.AddForce(new Vector2(UnityEngine.Random.Range(-0.4f, 0.4f), 1) * UnityEngine.Random.Range(800f, 1200f));
            coin.GetComponent<CoinController>().SetAmount(price, CoinController.CoinType.Gem);
        }

        AudioManager.Instance.Play(AudioManager.gema, false, false);
    }

    public static void Gems(float coinAmount, Vector3 position, bool playSound = true) {
        if (coinAmount <= 0) return;
        GlobalManager.Instance.AddHiddenGems(coinAmount);

        GameObject prefab = ObjectLoader.LoadOtherObject("Gema");
        // This range is wider than in the other Gems overload: 30 gems give Range(10, 20), which
        // is 10 to 19 pickups.
        int amount = UnityEngine.Random.Range((coinAmount > 10) ? 10 : Mathf.FloorToInt(coinAmount), (coinAmount > 20) ? 20 : Mathf.FloorToInt(coinAmount));

        Instance.Spawner(position, prefab, amount, coinAmount, 0.05f, true);

        if (playSound) AudioManager.Instance.Play(AudioManager.gema, false, false);
    }

    public static void Tickets(float coinAmount) {
        if (coinAmount <= 0) return;
        GlobalManager.Instance.AddHiddenTickets(coinAmount);

        GameObject prefab = ObjectLoader.LoadOtherObject("Ticket");

        // One ticket is spawned per whole unit, and the fraction rides on the last one. For
        // example, 3.5 gives three tickets worth 1, 1 and 1.5.
        int amount = Mathf.FloorToInt(coinAmount);

        for (int i = 0; i < amount; i++) {
            float price = Mathf.Floor(coinAmount / amount);
            if (i == amount - 1) price += coinAmount % amount;
            // Tickets also start from the gem spawn point.
            Rigidbody2D coin = Instantiate(prefab, _gemsSpawnPoint, false).GetComponent<Rigidbody2D>();
            coin.AddForce(new Vector2(UnityEngine.Random.Range(-0.4f, 0.4f), 1) * UnityEngine.Random.Range(800f, 1200f));
            coin.GetComponent<CoinController>().SetAmount(price, CoinController.CoinType.Ticket);
        }

        AudioManager.Instance.Play(AudioManager.gema, false, false);
    }

    public static void Tickets(float coinAmount, Vector3 pos, bool playSound = true) {
        if (coinAmount <= 0) return;
        GlobalManager.Instance.AddHiddenTickets(coinAmount);

        GameObject prefab = ObjectLoader.LoadOtherObject("Ticket");
        int amount = Mathf.FloorToInt(coinAmount);

        // The two flags route this call to TicketsSpawner.
        Instance.Spawner(pos, prefab, amount, coinAmount, 0.08f, false, true);

        if (playSound) AudioManager.Instance.Play(AudioManager.gema, false, false);
    }

    public static void Tokens(float tokensAmount, bool aLot = false) {
        if (tokensAmount <= 0) return;
        GlobalManager.Instance.AddHiddenTokens(tokensAmount);

        int max = 3, min = 1;
        if (aLot == true) {
            max = (tokensAmount > 15) ? 15 : Mathf.FloorToInt(tokensAmount);
            min = (tokensAmount > 8) ? 8 : Mathf.FloorToInt(tokensAmount);
        }
        else 
            max = (tokensAmount > 2) ? 4 : Mathf.FloorToInt(tokensAmount);

        int amount = UnityEngine.Random.Range(min, max);

        for (int i = 0; i < amount; i++) {
            float price = Mathf.Floor(tokensAmount / amount);
            if (i == amount - 1) price += tokensAmount % amount;
            GameObject coin = tokens.GetPooledObject(_tokensSpawnPoint);
            if (coin != null) {
                Rigidbody2D rb = coin.GetComponent<Rigidbody2D>();
                rb.AddForce(new Vector2(UnityEngine.Random.Range(-0.4f, 0.4f), 1) * UnityEngine.Random.Range(800f, 1200f));
                rb.GetComponent<CoinController>().SetAmount(price, CoinController.CoinType.Token);
                coin.transform.SetAsLastSibling();
            }
        }

        AudioManager.Instance.Play("AddGold", false, false);
    }

    public static void Stone(Action callback, bool isGold = true) {
        // Only one stone can exist at a time: further calls return early until StoneReceived
        // clears the flag.
        if (isStoneCreated) return;
        isStoneCreated = true;
        GameObject prefab = ObjectLoader.LoadOtherObject(isGold ? "PiedraOro" : "PiedraGema");
        Rigidbody2D coin = Instantiate(prefab, _gemsSpawnPoint, false).GetComponent<Rigidbody2D>();
        coin.AddForce(new Vector2(UnityEngine.Random.Range(-0.4f, 0.4f), 1) * UnityEngine.Random.Range(800f, 1200f));
        // The stone carries the callback and the gold-or-gem choice to PiedraController.
        coin.GetComponent<PiedraController>().SetAction(callback, isGold);

        AudioManager.Instance.Play(AudioManager.gema, false, false);
    }

    private void Spawner(Vector3 pos, GameObject prefab, int amount, float coinAmount, float interval, bool isGems = false, bool isTickets = false) {
        // isGems takes precedence over isTickets; when neither is set, the gold coroutine runs.
        if (isGems) {
            StartCoroutine(GemSpawner(pos, prefab, amount, coinAmount, interval));
        }
        else if (isTickets) {
            StartCoroutine(TicketsSpawner(pos, prefab, amount, coinAmount, interval));
        }
        else StartCoroutine(GoldSpawner(pos, prefab, amount, coinAmount, interval));
    }

    private IEnumerator GemSpawner(Vector3 pos, GameObject prefab, int amount, float coinAmount, float interval) {
        for (int i = 0; i < amount; i++) {
            // A realtime wait, so spawning continues while Time.timeScale is zero.
            yield return new WaitForSecondsRealtime(interval);
            float price = Mathf.Floor(coinAmount / amount);
            if (i == amount - 1) price += coinAmount % amount;
            // Each pickup is parented under the instance's extra spawn point and then moved to the
            // requested world position.
            CoinController coin = Instantiate(prefab, extraSpawnPoint, false).GetComponent<CoinController>();
            coin.transform.position = pos;
            coin.SetAmount(price, CoinController.CoinType.Gem);
            coin.Go(true);
        }
    }

    private IEnumerator GoldSpawner(Vector3 pos, GameObject prefab, int amount, float coinAmount, float interval) {
        for (int i = 0; i < amount; i++) {
            yield return new WaitForSecondsRealtime(interval);
            float price = Mathf.Floor(coinAmount / amount);
            if (i == amount - 1) price += coinAmount % amount;
            CoinController coin = Instantiate(prefab, extraSpawnPoint, false).GetComponent<CoinController>();
            coin.transform.position = pos;
            coin.SetAmount(price, CoinController.CoinType.Gold);
            coin.Destroy();
            coin.Go(true);
        }
    }

    private IEnumerator TicketsSpawner(Vector3 pos, GameObject prefab, int amount, float coinAmount, float interval) {
        for (int i = 0; i < amount; i++) {
            // A scaled wait, unlike the gem and gold coroutines, so tickets stop appearing while
            // Time.timeScale is zero.
            yield return new WaitForSeconds(interval);
            float price = Mathf.Floor(coinAmount / amount);
            if (i == amount - 1) price += coinAmount % amount;
            CoinController coin = Instantiate(prefab, extraSpawnPoint, false).GetComponent<CoinController>();
            coin.transform.position = pos;
            coin.SetAmount(price, CoinController.CoinType.Ticket);
            coin.Go(true);
        }
    }

    /// <summary>
    /// Resets the gold pool and frees the stone slot.
    /// </summary>
    public static void Reset() {
        gold.Reset();
        StoneReceived();
    }

    public static void StoneReceived() {
        isStoneCreated = false;
    }

}
