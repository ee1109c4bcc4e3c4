using UnityEngine;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Class to manage the controller of a product and set the information showing in the UI
/// </summary>
public class ProductController : MonoBehaviour
{
    #region Attributes

    // Pos where the item will spawn
    public Transform spawn;
    // Price of the product in the scene
    public TextMeshProUGUI price;
    // Rewards of the product in the scene
    public TextMeshProUGUI reward;
    public TextMeshProUGUI info;
    // Button of the item
    public Button buyButton;
    // Ref to see wich product are we shoeing in the web
    public IAPManager.ShopConsumableProduct product;

    // check the videos remaingings (static to keep the value between spawns)
    public static int videosReamining = 10;

    // Ref to give the rewards to the video product
    private static GameObject videoProduct;

    #endregion

    #region Methods


    /// <summary>
    /// Function to init the info of the product in game: price, rewards, etc.
    /// </summary>
    private void Start()
    {
        // Init price of the product in game
        if (price != null && IAPManager.Instance != null)
            price.text = IAPManager.Instance.GetProductPrice(product);

        // Init the reward in game
        if (reward != null)
            reward.text = IAPManager.Instance.GetProductReward(product) + " GEMS";

        // The most recent Video product is kept in the static field so that pack purchases can
        // remove it later.
        if (product == IAPManager.ShopConsumableProduct.Video)
        {
            videoProduct = this.gameObject;
            // The saved count replaces the older static value before the info text shows it.
            videosReamining = DataManager.Instance.VideosRemaining;
        }

        // Init the info text
        if (info != null && product == IAPManager.ShopConsumableProduct.Video)
            info.text = "Watch Video\n" + videosReamining + " remaining";

        // init the button
        if (buyButton != null && Application.internetReachability == NetworkReachability.NotReachable)
            buyButton.interactable = false;

        // destroy this object if the user has all or the product has been bougth
        if (product == IAPManager.ShopConsumableProduct.StarterPack && DataManager.Instance.StarterPackGotten()
              || product == IAPManager.ShopConsumableProduct.Video && DataManager.Instance.ProVersion
              || product == IAPManager.ShopConsumableProduct.FollowTwiter && DataManager.Instance.FollowedOnTwitter)
            Destroy(this.gameObject);
    }

    /// <summary>
    /// Function to buy a product in game
    /// </summary>
    public void BuyProduct()
    {
        if (product == IAPManager.ShopConsumableProduct.StarterPack)
        {
            // A starter pack removes its own shop entry 1.5 seconds after a successful purchase.
            IAPManager.Instance.BuyProductPack(product, spawn,
                (result) =>
                {
                    if (result)
                    {
                        Destroy(this.gameObject, 1.5f);
                    }
                });
        }
        else if (product == IAPManager.ShopConsumableProduct.EpicPack || product == IAPManager.ShopConsumableProduct.LegendaryPack || product == IAPManager.ShopConsumableProduct.MythicPack)
        {
            // Epic, Legendary and Mythic packs remove the video product entry on success, and only
            // if one exists.
            IAPManager.Instance.BuyProductPack(product, spawn,
                (result) =>
                {
                    if (result && videoProduct != null)
                    {
                        Destroy(videoProduct, 1.5f);
                    }
                });
        }
        else
            IAPManager.Instance.BuyProductPack(product, spawn, null);
    }

    /// <summary>
    /// Function to Watch a Rewarded Video ad for some gems
    /// </summary>
    public void WatchVideoForGems()
    {
        // Without a remaining video nothing is requested and nothing is rewarded.
        if (videosReamining <= 0)
            return;

        AnalyticsHelper.VideoRequested("AdGems");

        UnityAdsManager.Instance.RewardVideo(() =>
        {
            CoinSpawner.Gems(5.0f, spawn.position, true);

            // The count stored by DataManager replaces the local one, so every later spawn starts
            // from the saved value.
            videosReamining = DataManager.Instance.VideoWatched();
            info.text = "Watch Video\n" + videosReamining + " remaining";

            // Refresh shop to unlock all skins
            if (ShopController.Instance != null)
            {
                // The shop only exists in some scenes, so the refresh is skipped when it has no
                // instance.
                ShopController.Instance.UpdateAllSkins();
            }

        }, () =>
        {
            
        }, "GemsVideo");
    }

    /// <summary>
    /// Function to buy Tickets to unlock new materials
    /// </summary>
    public void BuyTickets()
    {
        // Tickets are granted only when the 200-gem charge succeeds, but the log line runs in
        // either case.
        if (GlobalManager.Instance.RemoveGems(200f))
        {
            CoinSpawner.Tickets(5.0f, spawn.position, true);
        }
        Debug.LogWarning("Comprando Tickets");
    }

    /// <summary>
    /// Function to open the twitter account and give gems
    /// </summary>
    public void OpenTwitter()
    {
        buyButton.interactable = false;

        Application.OpenURL("https://twitter.com/ValdaTro");

        // Gems and the followed flag are granted as soon as the link opens, with no check that the
        // account was actually followed.
        CoinSpawner.Gems(25f, spawn.position, true);
        ShopController.Instance.UpdateAllSkins();

        DataManager.Instance.FollowedOnTwitter = true;

        AnalyticsHelper.TwitterClicked();

        Destroy(this.gameObject, 1.5f);
    }

    #endregion
}
