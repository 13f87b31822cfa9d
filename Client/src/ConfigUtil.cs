/*
 * Reads and writes a flat JSON object of settings whose keys are the lower-cased ConfigType names.
 * Every read goes through LoadConfig and re-parses the whole text. LoadConfig prefers the writable
 * file Application.dataPath/Resources/Config/config.txt and falls back to the Resources asset
 * "Config/config". The typed getters parse the string that GetField returns and fall back to 0,
 * 0.0 or false. ModifyField updates one key and rewrites that file, so later reads see the new
 * value.
 */
using UnityEngine;
using System.IO;

public enum ConfigType { VERSION, LANGUAGE }

/// <summary>
/// 配置文件
/// </summary>
public class ConfigUtil
{
    /// <summary>
    /// Only VERSION has a default; any other type logs an error and returns null.
    /// </summary>
    private static string GetDefaultField(ConfigType type)
    {
        switch (type)
        {
            case ConfigType.VERSION:
                return "2.0.0";
        }
        Debug.LogError("Your param type no default!!!");
        return null;
    }

    public static int GetIntField(ConfigType type)
    {
        // A missing key or unparsable JSON makes GetField return an empty string. TryParse then
        // fails and leaves ret at 0, which is returned either way.
        string val = GetField(type);
        int ret = 0;
        if (int.TryParse(val, out ret))
        {
            return ret;
        }
        return ret;
    }

    public static float GetFloatField(ConfigType type)
    {
        string str = GetField(type);
        float ret = 0.0f;
        // float.TryParse with no culture argument uses the current culture, so the decimal
        // separator it accepts depends on the device locale.
        if (float.TryParse(str, out ret))
        {
            return ret;
        }
        return ret;
    }

    public static string GetStringField(ConfigType type)
    {
        return GetField(type);
    }

    public static bool GetBoolField(ConfigType type)
    {
        string str = GetField(type);
        bool ret = false;
        // bool.TryParse accepts "true"/"false" in any letter case, so a JSON boolean whose
        // ToString is "True" parses. Anything else gives false.
        if (bool.TryParse(str, out ret))
        {
            return ret;
        }
        return ret;
    }

    public static bool HasField(ConfigType type)
    {
        string key = GetConfigKey(type);
        string userPath = GetUserPath();
        object output;
        string str = LoadConfig();
        // An unparsable config counts as not having the key.
        if (SimpleJson.SimpleJson.TryDeserializeObject(str, out output))
        {
            SimpleJson.JsonObject json = (SimpleJson.JsonObject)output;
            return json.ContainsKey(key);  
        }
        return false;
    }
    private static string GetField(ConfigType type)
    {
        string key = GetConfigKey(type);
        string userPath = GetUserPath();
        object output;
        // Reads the file at userPath when it exists, else the Resources asset "Config/config".
        string str = LoadConfig();
        if (SimpleJson.SimpleJson.TryDeserializeObject(str, out output))
        {
            SimpleJson.JsonObject json = (SimpleJson.JsonObject)output;
            if (json.ContainsKey(key))
            {
                // The stored value is turned into text with ToString, so a JSON number 3 comes
                // back as "3" for the typed getters to parse.
                return json[key].ToString();
            }
        }
        return string.Empty;
    }

    public static void ModifyField(ConfigType type, object val)
    {
        string key = GetConfigKey(type);
        string user = GetUserPath();    
        object output = null;
        SimpleJson.JsonObject userJson = null;
        //如果文件存在
        if (File.Exists(user))
        {
            string str = LoadConfig();
            if (SimpleJson.SimpleJson.TryDeserializeObject(str, out output))
            {
                userJson = (SimpleJson.JsonObject)output;
            }
        }
        //如果存在这个key的情况
        if (userJson != null && userJson.ContainsKey(key))
        {
            userJson[key] = val;
        }
        //如果没有这个key的情况
        else if (userJson != null && !userJson.ContainsKey(key))
        {
            userJson.Add(key, val);
        }
        //没有打开文件的情况
        else if (userJson == null)
        {
            userJson = new SimpleJson.JsonObject();
            userJson.Add(key, val);
        }
        Debug.Log(userJson.ToString());
        //将内容写入到文件中
        CFileUtil.SaveFile(user, userJson.ToString());  //保存更新
    }

    private static string GetConfigKey(ConfigType type)
    {
        // Keys are lower-case enum names, e.g. VERSION gives "version".
        return type.ToString().ToLower();
    }

    private static string GetUserPath()
    {
        string path = Application.dataPath + "/Resources/";
        return path + "Config/config.txt";
    }
    private static string LoadConfig()
    {
        // The file that ModifyField writes is read first. Without it the asset must exist in a
        // Resources folder; otherwise Resources.Load returns null and reading text throws.
        if (File.Exists(GetUserPath()))
            return CFileUtil.LoadFile(GetUserPath());
        TextAsset dialog = (TextAsset)Resources.Load("Config/config");
        return dialog.text;
    }

}
