/*
 * Builds a skins shop from three priced skins and opens it, optionally reading prices from a CSV
 * sheet, then checks buying, selection, persistence across a new level and cloud price updates.
 */
using System.Linq;
using GBN;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    static CustomizeAbillity Customize(Component owner)
    {
        var customize = owner.gameObject.AddComponent<CustomizeAbillity>();
        // Each customizer gets three skin objects, one per shop skin.
        customize.skins = Enumerable.Range(0, 3).Select(i => Level.Child("skin" + i, owner)).ToArray();
        return customize;
    }

    // The player, a shop of three skins and another shop item under the game manager; the shop
    // opens at the end.
    static SkinShopItem[] OpenShop(int money, string sheet = null)
    {
        Level.Load();
        var model = Level.Make<Mannequin>("model");
        model.mainCustomize = Customize(model);
        Level.Make<GamePrefabs>("prefabs").mannequin = model;
        var game = Level.Make<GameManager>("game");
        game.money = money;
        Level.Make<ShopItem>("profile", game);
        var shop = Level.Make<SkinsShop>("skins", game);
        // The shop stays inactive until StartLevel has run.
        shop.gameObject.SetActive(false);
        shop.skins = new[] { 0, 50, 500 }.Select(p => new SkinsShop.Skin { name = "skin" + p, price = p }).ToArray();
        var item = shop.templateSkin = Level.Make<SkinShopItem>("item", shop);
        (item.priceText, item.stateText, item.skinName) = (Level.Make<Text>("price", item), Level.Make<Text>("state", item), Level.Make<Text>("name", item));
        shop.customize = Customize(Level.Make<Player>("player"));
        shop.gameObject.SendMessage("OnValidate");
        // The sheet is written before StartLevel, and cloud data is used only when a sheet is
        // given.
        if (sheet != null) Level.Sheet("skins", sheet);
        shop.useCloudData = sheet != null;
        EngineLoop.StartLevel();
        shop.gameObject.SetActive(true);
        return shop.GetComponentsInChildren<SkinShopItem>();
    }

    static SkinsShop Shop => SkinsShop.Instance;

    [Fact]
    public void BuyingSelectsSpendsAndSurvivesANewLevelWhileTooLittleMoneyChangesNothing()
    {
        // PlayerPrefs outlive Level.Load, so these keys are zeroed to keep earlier runs from
        // leaking in.
        foreach (var key in new[] { "selected", "1_bought", "2_bought" }) PlayerPrefs.SetInt("Customizable_CustomizeAbillity_" + key, 0);
        var items = OpenShop(100);
        Assert.Equal(new[] { 0, 1, 2 }, items.Select(i => i.mannequin.mainCustomize.selected));
        Assert.Equal(new[] { "skin0", "skin50", "skin500" }, items.Select(i => i.skinName.text));

        // Skin 1 costs 50, so 100 money becomes 50, and one "buyitem" tag is recorded.
        Shop.SelectSkin(1);
        Assert.Equal((50, 1), (GameManager.Instance.money, Level.Shown("buyitem")));
        Assert.False(items[1].priceText.gameObject.activeSelf);
        Assert.Equal(1, GameManager.Instance.GetComponentsInChildren<ShopItem>()[0].mannequin.mainCustomize.selected);

        // Skin 2 costs 500 against 50 money, so the money and the player's selection stay as they
        // were.
        Shop.SelectSkin(2);
        Assert.Equal(50, GameManager.Instance.money);
        Assert.Equal(1, Player.Instance.GetAbility<CustomizeAbillity>().selected);
        Assert.Equal(new[] { "Select", "Selected", "Select" }, items.Select(i => i.stateText.text));

        // A new level with no money: the selection and the purchases asserted below must outlast
        // Level.Load.
        OpenShop(0);
        Assert.Equal(1, Shop.selectedSkin);
        Assert.Equal(new[] { true, true, false }, Shop.skins.Select(s => s.bought));
    }

    [Fact]
    public void CloudPricesComeOnlyFromASheetWithARowPerSkinAndAgainOnEachGuiUpdate()
    {
        const string header = "name,bonusStats,maxStats,price\n";
        // Two rows for three skins, so the prices keep their defaults.
        var items = OpenShop(0, header + "fur,1,2,10\nscales,3,4,20\n");
        Assert.Equal(new[] { 0, 50, 500 }, Shop.skins.Select(s => s.price));

        new GBNLocalization().texts["fur"] = "Fur";
        // This overwrites the same file, now with a row for each of the three skins.
        Level.Sheet("skins", header + "fur,1,2,5\nscales,3,4,15\nfeathers,5,6,25\n");
        GBNCloud.LoadSheets();
        // Run(0.1) steps exactly one frame.
        Level.Run(0.1f);
        Assert.Equal(new[] { 5, 15, 25 }, Shop.skins.Select(s => s.price));
        // "fur" is localized to "Fur", and the third row's maxStats of 6 becomes maxValue.
        Assert.Equal(("Fur", 6), (Shop.skins[0].name, Shop.skins[2].maxValue));
        Assert.Equal("15", items[1].priceText.text);
    }
}
