/*
 * On enable, shows or hides sprite-bearing children by whether their names appear in the
 * localization language list.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class FlagUpdates : MonoBehaviour
{
	//activate all the flags known to GBN
	void OnEnable()
	{
		if (GBNLocalization.Instance != null)
		{
			// Each image's parent, not the image itself, is toggled and matched by name.
			var languageObjects = GetComponentsInChildren<Image>().Where(image => image.sprite != null).Select(o => o.rectTransform.parent.gameObject).ToList();

			foreach (var go in languageObjects)
			{
				go.SetActive(GBNLocalization.Instance.languages.Contains(go.name));
			}
		}
	}
}
