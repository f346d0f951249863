/*
 * Checks that activating a flag panel keeps the flag images named in the localization's languages,
 * hides the other flags and leaves the panel itself active.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlagTests
{
    [Fact]
    public void TheFlagsOfKnownLanguagesAreShownAndTheOthersHidden()
    {
        Level.Load();
        new GBNLocalization().languages = new List<string> { "English", "Russian" };
        var panel = Level.Make<FlagUpdates>("flags");
        // The panel is built inactive and turned on only at the end, so whatever runs on
        // activation meets every child.
        panel.gameObject.SetActive(false);
        var flags = new[] { "English", "Russian", "German" }.Select(n => Level.Make<Image>(n, panel)).ToArray();
        foreach (var flag in flags)
        {
            // A child image with a sprite is what marks a flag.
            Level.Make<Image>("picture", flag).sprite = new Sprite();
        }

        // An image without a sprite is no flag: its parent, the panel, stays.
        Level.Make<Image>("background", panel);
        panel.gameObject.SetActive(true);

        Assert.Equal(new[] { true, true, false }, flags.Select(f => f.gameObject.activeSelf));
        Assert.True(panel.gameObject.activeSelf);
    }
}
