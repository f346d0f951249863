using System;

/// <summary>
/// A row of a skins shop's balance sheet.
/// </summary>
[Serializable]
public class SkinCloudData
{
    public string name;
    public int bonusStats;
    public int maxStats;
    public int price;
}
