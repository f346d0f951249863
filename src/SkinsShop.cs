/*
 * Runs a skin shop for one customization ability on the player. Initialize runs once: it finds the
 * ability by stored type name, applies skin names, stats and prices from the cloud balance sheet,
 * and loads bought flags and the selected skin from PlayerPrefs. It then clones the template item
 * once per skin, each with a mannequin showing that skin. SelectSkin either applies an owned skin
 * or tries to buy it, then saves state and pushes the skin onto the mannequins of the other shop
 * items. Cloud data is reloaded on every UPDATE_GUI event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Flurry;
using GBN;
using UnityEngine;

public class SkinsShop : ShopPanel
{
    private static SkinsShop instance;

    [Header("Подгружать значения из облака (лист по имени gameObject'а")]
    public bool useCloudData;

    public bool mainShop;
    public string customizeName;
    public CustomizeAbillity customize;
    public SkinShopItem templateSkin;
    public List<ShopItem> otherItems;
    public List<CustomizeAbillity> otherCustomizeAbillities;
    public Skin[] skins;

    [HideInInspector]
    public int selectedSkin;

    private SkinShopItem[] skinsItems;

    /// <summary>
    /// Falls back to any SkinsShop in the scene; Initialize replaces it with the shop marked
    /// mainShop.
    /// </summary>
    public static SkinsShop Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SkinsShop>();
            }

            return instance;
        }
    }

    /// <summary>
    /// Editor-only step that stores the assigned ability's full type name, which FindCustomize
    /// later matches against the player's abilities.
    /// </summary>
    private void OnValidate()
    {
        if (customize != null)
        {
            customizeName = customize.GetType().FullName;
        }
    }

    public override void Initialize()
    {
        if (!initialized)
        {
            if (mainShop && instance != this)
            {
                instance = this;
            }

            // FindCustomize must run first, because the PlayerPrefs keys and SelectSkin both use
            // customize.
            FindCustomize();
            LoadCloudData();
            LoadPlayerPrefs();

            Transform parent = templateSkin.transform.parent;

            // Шаблонный скин
            templateSkin.skin = skins[0];
            templateSkin.price = skins[0].price;

            // Манекены для проигрывания анимации
            Mannequin.CreateMannequin(templateSkin);

            //Устанавливаем правильный CustomizeAbillity
            CustomizeAbillity[] abillities = templateSkin.GetComponentsInChildren<CustomizeAbillity>(true);

            // Points the mannequin's main customize at the child ability whose type name matches
            // customizeName and shows skin 0 on it.
            foreach (CustomizeAbillity ca in abillities)
            {
                if (ca.GetType().ToString().Equals(customizeName))
                {
                    templateSkin.mannequin.mainCustomize = ca;
                    ca.SetCustom(0);
                }
            }

            // Инстанцирование шаблонных скинов
            skinsItems = new SkinShopItem[skins.Length];
            skinsItems[0] = templateSkin;

            // Clone i is given skin i and index i under the template's parent, and its mannequin
            // displays skin i.
            for (int i = 1; i < skins.Length; ++i)
            {
                skinsItems[i] = Instantiate(templateSkin);
                skinsItems[i].transform.parent = parent;
                skinsItems[i].transform.localScale = templateSkin.transform.localScale;
                skinsItems[i].skin = skins[i];
                skinsItems[i].index = i;

                Mannequin.CreateMannequin(skinsItems[i]);
                skinsItems[i].mannequin.mainCustomize.SetCustom(i);
            }

            SelectSkin(customize.selected);

            // Collects every other shop item under GameManager, dropping the skin items built
            // above; UpdateOtherItems uses this list.
            otherItems = new List<ShopItem>(GameManager.Instance.GetComponentsInChildren<ShopItem>(true));
            otherItems.RemoveAll(o => skinsItems.Contains(o));

            GBNEventManager.AddEventListener(GBNEvent.UPDATE_GUI, LoadCloudData);

            initialized = true;
        }
    }

    private void LoadCloudData()
    {
        SkinCloudData[] skinCloudData = null;

        if (useCloudData)
        {
            if (GameManager.balanceSheetId != null)
            {
                // The sheet is looked up by this GameObject's name.
                skinCloudData = GBNCloud.ReadSheet<SkinCloudData>(GameManager.balanceSheetId, name);
            }

            if (skinCloudData != null)
            {
                // Rows are matched to skins by position, and only when the counts agree; otherwise
                // the skins keep their current values.
                if (skinCloudData.Length == skins.Length)
                {
                    for (int i = 0; i < skinCloudData.Length; i++)
                    {
                        skins[i].name = GBNLocalization.Instance.GetText(skinCloudData[i].name, 0);
                        skins[i].minValue = skinCloudData[i].bonusStats;
                        skins[i].maxValue = skinCloudData[i].maxStats;
                        skins[i].price = skinCloudData[i].price;
                    }
                }
                else
                {
                    Debug.LogError("Количество скинов в магазине и в облаке не совпадает! "
                        + skins.Length + " в магазине и " + skinCloudData.Length + " в таблице");
                }
            }
        }
    }

    public void SelectSkin(int index)
    {
        if (skins[index].bought)
        {
            selectedSkin = index;
            customize.SetCustom(selectedSkin);
        }
        else
        {
            // After a successful purchase the skin counts as bought, so the recursive call takes
            // the first branch. After a failed purchase, selectedSkin keeps its earlier value, and
            // the labels below mark that skin instead.
            if (BuyCustom(index))
            {
                skinsItems[index].Bought = true;
                skinsItems[index].priceText.gameObject.SetActive(false);

                selectedSkin = index;
                customize.SetCustom(selectedSkin);
                SelectSkin(index);
            }
        }

        SavePlayerPrefs();

        UpdateOtherItems(selectedSkin);

        foreach (SkinShopItem ssi in skinsItems)
        {
            ssi.stateText.text = "Select";
        }

        skinsItems[selectedSkin].stateText.text = "Selected";
    }

    /// <summary>
    /// Refreshes name labels each time the shop opens, so names loaded from the cloud after
    /// Initialize become visible.
    /// </summary>
    public override void OnOpen()
    {
        UpdateOtherItems(selectedSkin);

        for (int i = 0; i < skins.Length; i++)
        {
            skinsItems[i].skinName.text = skins[i].name;
        }
    }

    public override void OnClose()
    {
    }

    private void UpdateOtherItems(int index)
    {
        //Ставим каждому профилю данного customizable правильный скин
        if (otherCustomizeAbillities == null || otherCustomizeAbillities.Count == 0)
        {
            otherCustomizeAbillities = new List<CustomizeAbillity>();

            foreach (ShopItem si in otherItems)
            {
                if (si.mannequin == null)
                {
                    Mannequin.CreateMannequin(si);
                }

                CustomizeAbillity cust = si.mannequin.GetComponentInChildren(customize.GetType(), true) as CustomizeAbillity;
                if (cust)
                {
                    otherCustomizeAbillities.Add(cust);
                }
            }
        }

        foreach (CustomizeAbillity cust in otherCustomizeAbillities)
        {
            cust.SetCustom(index);
        }
    }

    /// <summary>
    /// Returns true only when an unbought skin is paid for through GameManager.Buy; it then also
    /// shows the "buyitem" ad and logs a Flurry event with the item's name.
    /// </summary>
    public virtual bool BuyCustom(int index)
    {
        Skin skin = skins[index];
        if (!skin.bought)
        {
            if (GameManager.Instance.Buy(skin.price))
            {
                skin.bought = true;
                customize.selected = index;
                GBNHZshow.Instance.Show("buyitem");
                GBNFlurry.Instance.pSetEventKeyVal("Buy Item", skinsItems[index].name);
                return true;
            }
        }

        customize.SetCustom();

        return false;
    }

    private void SavePlayerPrefs()
    {
        // Keys are prefixed with the ability's type so several shops can store state side by side;
        // skin 0 is skipped, since LoadPlayerPrefs always marks it bought.
        PlayerPrefs.SetInt("Customizable_" + customize.GetType() + "_selected", selectedSkin);

        // Скин за деньги
        for (int i = 1; i < skins.Length; i++)
        {
            PlayerPrefs.SetInt("Customizable_" + customize.GetType() + "_" + i + "_bought", skins[i].bought ? 1 : 0);
        }
    }

    private void LoadPlayerPrefs()
    {
        // With no saved value, GetInt yields 0, so the first skin is selected.
        customize.selected = PlayerPrefs.GetInt("Customizable_" + customize.GetType() + "_selected");

        // Первоначальный скин
        skins[0].bought = true;

        for (int i = 1; i < skins.Length; ++i)
        {
            skins[i].bought = PlayerPrefs.GetInt("Customizable_" + customize.GetType() + "_" + i + "_bought") != 0;
        }
    }

    private void FindCustomize()
    {
        foreach (Ability a in Player.Instance.abilities)
        {
            if (String.Equals(a.GetType().FullName, customizeName))
            {
                customize = a as CustomizeAbillity;
                break;
            }
        }
    }

    /// <summary>
    /// Holds one skin's shop data; minValue, maxValue, price and name can be overwritten from the
    /// cloud sheet.
    /// </summary>
    [System.Serializable]
    public class Skin
    {
        public string name;
        public int price;
        public bool bought;
        public string description;

        public int minValue;
        public int maxValue;
    }
}
