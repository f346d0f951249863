using UnityEngine;

/// <summary>
/// Shows one of its skins, an object each, and keeps the selected one.
/// </summary>
public class CustomizeAbillity : Ability
{
	public GameObject[] skins;
	public int selected;

	public void SetCustom( int index )
	{
		selected = index;
		SetCustom();
	}

	public void SetCustom()
	{
		for ( int i = 0; i < skins.Length; i++ )
		{
			skins[i].SetActive( i == selected );
		}
	}
}
