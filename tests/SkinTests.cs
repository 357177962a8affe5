/*
 * Checks skin choice and the skins screen. The selected id lives in PlayerPrefs under skinId, and
 * the scripts that pick a skin read it there, whether to highlight a button, choose an animator
 * controller or pick the hero prefab to spawn. SkinButton builds a button shaped like the screen's
 * own, and State flattens its look into one string, so each lock rule compares in one assertion.
 * Notifies builds a fresh notification on each call, as if the screen loaded again, to follow the
 * skull milestones as they advance.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;
using SkinId = skinUnlocker.SkinId;

public class SkinTests : GameTest
{
    // A skin button as the skins screen holds it: Button with Image, child Text with its lock Image.
    static skinUnlocker SkinButton(SkinId id, int skullsNeeded = 0)
    {
        var g = new GameObject(id.ToString(), typeof(RectTransform), typeof(Image), typeof(Button)) { tag = "Skin" };
        // The lock icon is the Image under the Text, which State finds through the text's
        // children.
        Make<Image>().transform.parent = MakeText(g.transform).transform;
        skinUnlocker skin = g.AddComponent<skinUnlocker>();
        skin.skinId = id;
        skin.skullsNeeded = skullsNeeded;
        skin.secret = new Material();
        return skin;
    }

    /// <summary>
    /// Gives open or locked, then the x scale and the image alpha, then the text if it is shown,
    /// "secret" if the button uses the secret material, and "lock" if the lock icon is on.
    /// </summary>
    static string State(skinUnlocker skin)
    {
        Text text = skin.GetComponentInChildren<Text>();
        Image image = skin.GetComponent<Image>();
        return (skin.GetComponent<Button>().interactable ? "open" : "locked") + " " + skin.transform.localScale.x + " " + image.color.a
            + (text.enabled ? " " + text.text : "") + (image.material == skin.secret ? " secret" : "") + (text.GetComponentInChildren<Image>().enabled ? " lock" : "");
    }

    [Fact]
    public void SelectingASkinStoresItsId()
    {
        Make<skinSelector>().setSkinById(3);
        Assert.Equal(3, PlayerPrefs.GetInt("skinId"));
    }

    [Fact]
    public void SkinButtonsLockByTheirRuleAndHighlightTheSelectedSkin()
    {
        // With 30 stars and skin 1 (EGYPT) selected, the selected skin is full size and opaque,
        // other open skins shrink to 0.85 at half alpha, and locked ones show what they need: 31
        // skulls, Coming soon..., Promo Code or Buy Full Version.
        PlayerPrefs.SetInt("stars", 30);
        PlayerPrefs.SetInt("skinId", 1);
        skinUnlocker egypt = SkinButton(SkinId.EGYPT, 30), mummy = SkinButton(SkinId.BLACK_MUMMY, 31);
        skinUnlocker lady = SkinButton(SkinId.LADY, 100), aztec = SkinButton(SkinId.AZTEC, 100);
        skinUnlocker promo = SkinButton(SkinId.PROMO), money = SkinButton(SkinId.MONEY), original = SkinButton(SkinId.DEFAULT);
        Host.Frame();
        Assert.Equal("open 1 1", State(egypt));
        Assert.Equal("open 0.85 0.5", State(original));
        Assert.Equal("locked 0.85 1 31 secret lock", State(mummy));
        Assert.Equal("locked 0.85 1 Coming soon... secret lock", State(lady));
        Assert.Equal("locked 0.85 1 Coming soon... secret lock", State(aztec));
        Assert.Equal("locked 0.85 1 Promo Code secret lock", State(promo));
        Assert.Equal("locked 0.85 1 Buy Full Version secret lock", State(money));

        // Selecting skin 0 moves the highlight to DEFAULT.
        Make<skinSelector>().setSkinById(0);
        Host.Frame();
        Assert.Equal("open 1 1", State(original));
        Assert.Equal("open 0.85 0.5", State(egypt));
        // Buying remove-ads opens the MONEY skin, while its lock icon stays on.
        PayForRemoveAds();
        Host.Frame();
        Assert.Equal("open 0.85 0.5 lock", State(money));
    }

    [Fact]
    public void PromoSkinFollowsTheStore()
    {
        PayForRemoveAds();
        // The store controller sits in a private static field, read by reflection to buy the promo
        // product directly.
        var controller = (IStoreController)typeof(Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        controller.InitiatePurchase(controller.products.WithID("cyprus_special_skin"));
        // A new store after the purchase lets the promo skin see it as owned.
        NewStore();
        skinUnlocker promo = SkinButton(SkinId.PROMO);
        Host.Frame();
        Assert.Equal("open 0.85 0.5 lock", State(promo));
    }

    [Fact]
    public void SkinsTakeAFifthOfTheScreenAtTheirSlotAndTheContainerFitsTheActiveOnes()
    {
        // With a 1000 px wide camera each skin is 200 px wide, a fifth of the screen; the inactive
        // LADY is left out of the container's width.
        new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" }.GetComponent<Camera>().pixelWidth = 1000;
        var container = new GameObject("Skins", typeof(RectTransform));
        foreach (SkinId id in new[] { SkinId.MEDIEVAL, SkinId.EGYPT, SkinId.LADY })
        {
            skinUnlocker skin = SkinButton(id);
            skin.transform.parent = container.transform;
            skin.gameObject.AddComponent<SkinWidthSizer>();
            skin.gameObject.SetActive(id != SkinId.LADY);
        }
        container.AddComponent<SkinWidthContainerSizer>();
        Host.Frame();
        var medieval = (RectTransform)container.transform.GetChild(0);
        Assert.Equal((200, 690), (medieval.sizeDelta.x, medieval.localPosition.x));
        // Two active skins give the container a width of 920.
        Assert.Equal(920, ((RectTransform)container.transform).sizeDelta.x);
    }

    [Fact]
    public void SkinnerGivesTheSelectedControllerOrKeepsItsOwn()
    {
        var controllers = new[] { new RuntimeAnimatorController(), new RuntimeAnimatorController() };
        // Skin 2 has no entry in the two-element array, so the Animator keeps its own controller,
        // here null.
        foreach ((int id, RuntimeAnimatorController expected) in new[] { (1, controllers[1]), (2, null) })
        {
            PlayerPrefs.SetInt("skinId", id);
            Skinner skinner = Make<Skinner>("Hero", typeof(Animator));
            skinner.skinControllers = controllers;
            Host.Frame();
            Assert.Equal(expected, skinner.GetComponent<Animator>().runtimeAnimatorController);
        }
    }

    [Fact]
    public void SpawnerSpawnsTheSelectedSkinOrTheFirstAndGoes()
    {
        var prefabs = new[] { Host.Prefab("Hero0", typeof(Rigidbody2D)), Host.Prefab("Hero1", typeof(Rigidbody2D)) };
        // Skin 7 is beyond the two prefabs and falls back to the first; the clone appears at the
        // spawner's position, and the spawner removes itself.
        foreach ((int id, string spawned) in new[] { (1, "Hero1(Clone)"), (7, "Hero0(Clone)") })
        {
            PlayerPrefs.SetInt("skinId", id);
            Spawner spawner = Make<Spawner>();
            spawner.skinPrefabs = prefabs;
            spawner.transform.position = new Vector3(3, 4);
            Host.Frame();
            Rigidbody2D hero = Object.FindObjectOfType<Rigidbody2D>();
            Assert.Equal((spawned, 3f, 4f), (hero.name, hero.transform.position.x, hero.transform.position.y));
            Assert.True(spawner == null);
            // The spawned hero is removed, so the next case finds only its own.
            Object.Destroy(hero.gameObject);
        }
    }

    /// <summary>
    /// Reports are cleared first so that each call's achievements can be checked alone; the result
    /// tells whether the hidden panel was shown.
    /// </summary>
    static bool Notifies()
    {
        Social.reports.Clear();
        SkinNotifiction notification = Make<SkinNotifiction>();
        notification.msgPanel = new GameObject("Panel");
        notification.msgPanel.SetActive(false);
        Host.Frame();
        return notification.msgPanel.activeSelf;
    }

    [Fact]
    public void SkullMilestonesNotifyOncePerLoadAndMoveOn()
    {
        PlayerPrefs.SetInt("stars", 29);
        Assert.False(Notifies());
        PlayerPrefs.SetInt("stars", 30);
        Assert.True(Notifies());
        Assert.Equal(new[] { "ACHIEVEMENT_ID_SKULLS_30 100" }, Social.reports);
        // The same 30 stars no longer notify, because the target has moved on.
        Assert.False(Notifies());
        PlayerPrefs.SetInt("stars", 200);
        // With 200 stars each load notifies once and advances the stored target to 100, 160, 190
        // and then 280, after which it stops.
        foreach (int next in new[] { 100, 160, 190, 280 })
        {
            Assert.True(Notifies());
            Assert.Equal(next, PlayerPrefs.GetInt("nextSkinTarget"));
        }
        Assert.False(Notifies());
        // Raising the stars to 280 still gives no notification.
        PlayerPrefs.SetInt("stars", 280);
        Assert.False(Notifies());

        // The display shows the stored stars total.
        Text stars = Make<StarDisplay>("Untagged", typeof(Text)).GetComponent<Text>();
        Host.Frame();
        Assert.Equal("280", stars.text);
    }
}
