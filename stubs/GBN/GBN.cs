// Stand-in for the game's ad, cloud, event and localization SDK (namespace GBN; GBNLocalization
// in the global namespace) and its analytics (Flurry): ads and analytics are not rebuilt, they log
// and remember what they were asked; balance sheets are read from local CSV files,
// <sheetId>/<sheetName>.csv, whose header row names the fields.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace GBN
{
    public class GBNHZshow
    {
        public static readonly GBNHZshow Instance = new GBNHZshow();

        public readonly List<string> shown = new List<string>();

        public void Show(string tag)
        {
            Debug.Log("Ad shown: " + tag);
            shown.Add(tag);
        }
    }

    public enum GBNEvent { UPDATE_GUI }

    public static class GBNEventManager
    {
        private static readonly Dictionary<GBNEvent, Action> listeners = new Dictionary<GBNEvent, Action>();

        public static void AddEventListener(GBNEvent e, Action listener)
        {
            listeners.TryGetValue(e, out var all);
            listeners[e] = all + listener;
        }

        public static void Dispatch(GBNEvent e)
        {
            if (listeners.TryGetValue(e, out var all)) all();
        }
    }

    public static class GBNCloud
    {
        // The sheets were (re)loaded: everything that reads them is told through UPDATE_GUI.
        public static void LoadSheets() => GBNEventManager.Dispatch(GBNEvent.UPDATE_GUI);

        public static T[] ReadSheet<T>(string sheetId, string sheetName) where T : new()
        {
            var path = Path.Combine(sheetId, sheetName + ".csv");
            if (!File.Exists(path)) return null;
            var lines = File.ReadAllLines(path).Where(l => l.Trim() != "").ToArray();
            var fields = lines[0].Split(',').Select(h => typeof(T).GetField(h.Trim())).ToArray();
            return lines.Skip(1).Select(line =>
            {
                var row = new T();
                var cells = line.Split(',');
                for (int i = 0; i < fields.Length; i++)
                {
                    fields[i].SetValue(row, Convert.ChangeType(cells[i].Trim(), fields[i].FieldType, System.Globalization.CultureInfo.InvariantCulture));
                }

                return row;
            }).ToArray();
        }
    }
}

namespace Flurry
{
    public class GBNFlurry
    {
        public static readonly GBNFlurry Instance = new GBNFlurry();

        public readonly List<string> events = new List<string>();

        public void pSetEventKeyVal(string key, string value)
        {
            Debug.Log("Analytics: " + key + " = " + value);
            events.Add(key + "=" + value);
        }
    }
}

// The languages it knows and a table of texts by key; a key with no text reads as itself.
public class GBNLocalization
{
    public static GBNLocalization Instance;

    public List<string> languages = new List<string>();
    public Dictionary<string, string> texts = new Dictionary<string, string>();

    public GBNLocalization()
    {
        Instance = this;
    }

    public string GetText(string key, int form) => texts.TryGetValue(key, out var text) ? text : key;
}
