using UnityEngine;

/// <summary>
/// Holds the player's money and the balance sheet's id; the shop items sit under its object.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public static string balanceSheetId;

    public int money;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Spends the price only when the money is enough.
    /// </summary>
    public bool Buy(int price)
    {
        if (money < price)
        {
            return false;
        }

        money -= price;
        return true;
    }
}
