/*
 * Wraps System.IO and Unity's WWW to read and write text and byte files. Most methods take a full
 * path, but Save and Load resolve a bare name under Application.persistentDataPath. Paths
 * beginning with "jar:" cannot be opened by FileStream, so OReadBinary and LoadObject read them
 * through WWW, trying up to three times. The text writers encode to UTF-8 and then write through
 * WriteBinary. ReadFileInLine normalizes each line with SkipLastSymble before using it as a
 * hashtable key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine.UI;
using System;

public class CFileUtil
{
    /// <summary>
    /// Overwrites any existing file (append is false). WriteLine adds a line terminator after
    /// content. It always returns 0, and writer exceptions propagate to the caller.
    /// </summary>
    public static int SaveFile(string file_name, string content)
    {
        TextWriter t_sw = new StreamWriter(file_name, false);
        t_sw.WriteLine(content);
        t_sw.Close();
        return 0;
    }

    /// <summary>
    /// A missing file is a no-op, not an error.
    /// </summary>
    public static void DeleteFile(string file_name)
    {
        FileInfo app_set_file = new FileInfo(file_name);
        if (app_set_file.Exists)
        {
            app_set_file.Delete();
        }
    }

    /// <summary>
    /// Creates the file if it is absent, and each call adds content plus one line terminator.
    /// </summary>
    public static int AppendFile(string file_name, string content)
    {
        TextWriter t_sw = new StreamWriter(file_name, true);
        t_sw.WriteLine(content);
        t_sw.Close();
        return 0;
    }


    /// <summary>
    /// A missing file is created empty first, so the result is "" and an empty file is left on
    /// disk.
    /// </summary>
    public static string LoadFile(string file_name)
    {
        FileInfo app_set_file = new FileInfo(file_name);

        if (!app_set_file.Exists)
        {
            app_set_file.Create().Close();
        }
        TextReader t_sr = new StreamReader(file_name);
        string content = t_sr.ReadToEnd();
        t_sr.Close();
        return content;
    }

    /// <summary>
    /// Returns null instead of throwing when the file is absent.
    /// </summary>
    public static byte[] LoadFileBytes(string file_name)
    {
        string path = file_name;
        if (File.Exists(path))
        {
            return File.ReadAllBytes(path);
        }
        return null;
    }

    //根据分隔符获取后半部分
    public static string GetSubPath(string path, string split)
    {
        // Example: "a/b/c.png" with "/" gives "c.png". If split is not found, LastIndexOf returns
        // -1, the +1 makes it 0, and the whole path comes back.
        return path.Substring(path.LastIndexOf(split) + 1);
    }

    /// <summary>
    /// Passing null bytes means "delete", and the call still returns true. Only a failure in
    /// File.Create is caught and turned into false; a failure during Write propagates.
    /// </summary>
    public static bool Save(string fileName, byte[] bytes)
    {
        string path = Application.persistentDataPath + "/" + fileName;

        if (bytes == null)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            return true;
        }

        FileStream stream = null;

        try
        {
            stream = File.Create(path);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }

        stream.Write(bytes, 0, bytes.Length);
        stream.Close();

        return true;
    }


    /// <summary>
    /// Reads from the same persistentDataPath location that Save writes to, and returns null when
    /// the file is absent.
    /// </summary>
    public static byte[] Load(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName;

        if (File.Exists(path))
        {
            return File.ReadAllBytes(path);
        }

        return null;
    }

    /// <summary>
    /// FileMode.Create creates the file or truncates an existing one. The target directory must
    /// already exist, and the bytes go straight to fs.
    /// </summary>
    public static void WriteBinary(string path, string filename, byte[] info)
    {
        //定义流
        string path_name = path + "/" + filename;
        var fs = new FileStream(path_name, FileMode.Create);

        //定义写入器，将数据写入流中
        var bw = new BinaryWriter(fs);
        //存入fs中
        fs.Write(info, 0, info.Length);
        //close
        bw.Close();
        fs.Close();
    }

    public static void WriteBinary(string path, byte[] info)
    {
        var fs = new FileStream(path, FileMode.Create);

        //定义写入器，将数据写入流中
        var bw = new BinaryWriter(fs);
        //存入fs中
        fs.Write(info, 0, info.Length);
        //close
        bw.Close();
        fs.Close();
    }

    /// <summary>
    /// An empty filename makes path the full file path. FileMode.Open throws if the file is
    /// missing, and the whole length is read after a cast to int.
    /// </summary>
    public static byte[] ReadBinary(string path, string filename)
    {
        string path_name = path;
        if (filename != string.Empty)
            path_name = path + "/" + filename;
        //定义流
        var fs = new FileStream(path_name, FileMode.Open); ;
        if (fs != null)
        {
            //定义读取器，将Steam内容读取
            var br = new BinaryReader(fs);
            //存入fs中
            byte[] read_data = br.ReadBytes((int)(fs.Length));
            fs.Close();
            return read_data;
        }

        return null;
    }
    /// <summary>
    /// Same as ReadBinary, but it opens the file read-only and sends "jar:" paths to ReadJarBytes.
    /// </summary>
    public static byte[] OReadBinary(string path, string filename)
    {
        string path_name = path;
        if (filename != string.Empty)
            path_name = path + "/" + filename;
        //定义流
        if (path_name.StartsWith("jar:"))
        {
            return ReadJarBytes(path_name);
        }
        var fs = new FileStream(path_name, FileMode.Open, FileAccess.Read); ;
        if (fs != null)
        {
            //定义读取器，将Steam内容读取
            var br = new BinaryReader(fs);
            //存入fs中
            byte[] read_data = br.ReadBytes((int)(fs.Length));
            fs.Close();
            return read_data;
        }

        return null;

    }

    //文本本地存储，按换行符进行存储
    public static void WriteByteFile(List<string> str_list, string path, string file_name)
    {
        # region 修改部分

        // Starts empty, so an empty list writes an empty file.
        string contentStr = string.Empty;
        // A "\n" follows every entry, including the last: ["a","b"] becomes "a\nb\n".
        for (int i = 0; i < str_list.Count; i++)
        {
            contentStr = contentStr + str_list[i] + "\n";
        }

        byte[] info = Encoding.UTF8.GetBytes(contentStr);
        WriteBinary(path, file_name, info);
        #endregion
    }

    /// <summary>
    /// A null or empty val writes nothing and leaves any existing file unchanged.
    /// </summary>
    public static void WriteStringFile(string path, string file_name, string val)
    {
        if (string.IsNullOrEmpty(val))
        {
            return;
        }
        WriteBinary(path, file_name, Encoding.UTF8.GetBytes(val));
    }

    //全内存保留，效率低下，文件大时造成内存崩溃
    public static void ReadFileInLine(string FILE_NAME, ref Hashtable exist_label)
    {
        Hashtable repeat = new Hashtable();
        //读取label文件，解析所有label存储进hash表，检测是否有重复
        if (File.Exists(FILE_NAME))
        {
            using (StreamReader sr = File.OpenText(FILE_NAME))
            {
                string s;
                while ((s = sr.ReadLine()) != null)
                {
                    // Blank lines are skipped, but a line made only of non-letters, such as "123",
                    // trims to "" and is stored under that key.
                    if (string.IsNullOrEmpty(s))
                        continue;
                    s = SkipLastSymble(s);
                    // The first occurrence wins. exist_label may already hold keys from earlier
                    // calls, and those also count as duplicates.
                    if (!exist_label.Contains(s))
                    {
                        exist_label.Add(s, s);
                    }
                    else
                    {
                        if (!repeat.Contains(s))
                        {
                            repeat.Add(s, 1);
                        }
                    }
                }
                sr.Close();
            }
        }
        else
        {
            Debug.Log("does not exist:" + FILE_NAME);
        }

    }

    /// <summary>
    /// Drops trailing characters until the last one is an ASCII letter: "name_01;" becomes "name".
    /// Non-ASCII letters are dropped too, and a string with no ASCII letter becomes empty.
    /// </summary>
    public static string SkipLastSymble(string str)
    {
        if (string.IsNullOrEmpty(str))
            return string.Empty;
        while (str.Length >= 1)
        {
            if ((str[str.Length - 1] <= 'z' && str[str.Length - 1] >= 'a') ||
            (str[str.Length - 1] <= 'Z' && str[str.Length - 1] >= 'A'))
            {
                break;
            }
            else
            {
                if (str.Length == 1)
                {
                    str = string.Empty;
                }
                else
                {
                    str = str.Substring(0, str.Length - 1);
                }
            }
        }
        return str;
    }
    public static byte[] ReadJarBytes(string path)
    {
        byte[] data = null;
        // Up to three WWW attempts are made, stopping early once non-empty data arrives.
        int rece_times = 3;
        if (path.StartsWith("jar:"))
        {
            while (rece_times > 0 && (data == null || data.Length == 0))
            {
                WWW www = new WWW(path);
                // Busy-waits on the calling thread, logging progress on every pass, until the
                // request finishes, reports an error, or progress reaches 1.
                while (!www.isDone && string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError("[Jar File Reading!]" + www.isDone + "[p]" + www.progress);
                    if (www.progress >= 1)
                        break;
                }
                if (string.IsNullOrEmpty(www.error))
                {
                    data = www.bytes;
                }
                else
                {
                    Debug.LogError("[Read Jar Content Error]" + www.error);
                }
                www.Dispose();
                --rece_times;
            }
        }
        else
        {
            // Only "jar:" paths are handled here; anything else returns null.
            return null;
        }
        return data;
    }
    public static bool HasFile(string path)
    {
        FileInfo file = new FileInfo(path);
        return file.Exists;
    }
    public static byte[] LoadObject(string path)
    {
        if (path.StartsWith("jar:file://"))
        {
            int load_times = 3;
            byte[] data = null;
            while (load_times > 0 && (data == null || data.Length <= 0))
            {
                WWW www = new WWW(path);

                while (!www.isDone && string.IsNullOrEmpty(www.error)) ;
                if (string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError("[FILE Content]" + www.bytes.LongLength);
                    data = www.bytes;
                }
                else
                {
                    Debug.LogError("[WWW Error]read streaming file error!  " + www.error);
                }
                www.Dispose();
                --load_times;
            }
            return data;
        }

        if (File.Exists(path))
        {
            return File.ReadAllBytes(path);
        }
        return null;
    }

    /// <summary>
    /// Writes to m_name, not inside m_directory. Create truncates, so a shorter payload leaves no
    /// old trailing bytes.
    /// </summary>
    public static void SaveObject(byte[] m_byte, string m_name, string m_directory)
    {
        // Directory.CreateDirectory also creates any missing parent folders.
        if (!Directory.Exists(m_directory))
        {
            Directory.CreateDirectory(m_directory);

        }
        FileInfo thefile = new FileInfo(m_name);
        FileStream thewrite = thefile.Create();
        thewrite.Write(m_byte, 0, m_byte.Length);
        thewrite.Close();
    }
    /// <summary>
    /// Null bytes delete the file and return true. Any failure while creating or writing logs the
    /// error and returns false.
    /// </summary>
    public static bool SaveObject(byte[] bytes, string path)
    {
        if (bytes == null)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            return true;
        }

        FileStream stream = null;

        try
        {
            stream = File.Create(path);

            stream.Write(bytes, 0, bytes.Length);
            stream.Close();
        }
        catch (Exception e)
        {
            string err = "SAVE_FILE_FAIL:[" + e.Message + "], path:" + path;
            // Deleting here keeps a failed write from leaving a truncated file behind.
            if (File.Exists(path))
            {
                File.Delete(path);
            }

            if (File.Exists(path))
            {
                File.Delete(path);
            }
            Debug.LogError(err);
            return false;
        }



        return true;
    }
}
