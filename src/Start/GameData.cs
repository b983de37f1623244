// Start code: reads the inspector data kept as JSON in src/Start/Data (embedded resources named by
// file name): the levels and the dialogue.
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

public static class GameData
{
    static readonly JsonSerializerOptions options = new JsonSerializerOptions
    {
        IncludeFields = true,
        Converters = { new JsonStringEnumConverter() }
    };

    static JsonElement Read(string file)
    {
        using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(file))
        using (JsonDocument doc = JsonDocument.Parse(s))
        {
            return doc.RootElement.Clone();
        }
    }

    // levels.json: one object per level with LevelData's field names; a premade level gives its
    // map as rows of characters ("map", top row first: R red, B blue, . nothing).
    public static LevelLoader.LevelData[] Levels()
    {
        JsonElement root = Read("levels.json");
        LevelLoader.LevelData[] levels = new LevelLoader.LevelData[root.GetArrayLength()];
        int i = 0;
        foreach (JsonElement entry in root.EnumerateArray())
        {
            levels[i] = entry.Deserialize<LevelLoader.LevelData>(options);
            JsonElement map;
            if (entry.TryGetProperty("map", out map))
            {
                levels[i].premadeMap = Assets.Map("level" + i, map.Deserialize<string[]>());
            }
            i++;
        }
        return levels;
    }

    public static DialougeStorage.Dia[] Dialogue()
    {
        return Read("dialogue.json").Deserialize<DialougeStorage.Dia[]>(options);
    }
}
