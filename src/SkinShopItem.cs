using UnityEngine.UI;

/// <summary>
/// A skin's item: shows the skin's price until it is bought.
/// </summary>
public class SkinShopItem : ShopItem
{
    public SkinsShop.Skin skin;
    public int price;
    public int index;
    public Text priceText;
    public Text stateText;
    public Text skinName;

    public bool Bought
    {
        get { return skin.bought; }
        set { skin.bought = value; }
    }

    private void Update()
    {
        if (skin != null)
        {
            priceText.text = skin.price.ToString();
            priceText.gameObject.SetActive(!Bought);
        }
    }
}
