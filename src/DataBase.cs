/*
 * Defines the protobuf-net save record, holding a sound setting and a high score, plus static
 * helpers that write and read it at persistentDataPath + "/Save/cache.protobuf". CreatDirectory
 * must run before SerializerToFile or ClearFile, because it is what sets the shared filepath field
 * they use. It also writes a default record (Sound 1, HighScore 0) when no file exists yet.
 */
using System.IO;
using System.Text;
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class DataBase
{
    /// <summary>
    /// Tags 1 and 2 identify the fields in the saved bytes; renumbering them stops existing save
    /// files from reading back into the same fields.
    /// </summary>
    [ProtoMember(1)]
    public int Sound;

    [ProtoMember(2)]
    public int HighScore;
}

public class DataHandler
{
    public static string directorypath;
    public static string filepath;

    //创建文件
    public static void CreatDirectory()
    {
        directorypath = ConcatPath(Application.persistentDataPath, "/Save");
        filepath = ConcatPath(directorypath, "/cache.protobuf");
        if (!Directory.Exists(directorypath))
        {
            Directory.CreateDirectory(directorypath);
        }
        if (!File.Exists(filepath))
        {
            DataBase database = new DataBase();
            database.Sound = 1;
            database.HighScore = 0;
            SerializerToFile<DataBase>(database);
        }
    }

    //保存到文件
    public static void SerializerToStream<T>(T t, FileStream fs)
    {
        // This closes the stream the caller passed in, so the caller cannot write to it
        // afterwards.
        Serializer.Serialize<T>(fs, t);
        fs.Flush();
        fs.Close();
    }

    //流方式写入文件
    public static void SerializerToFile<T>(T t)
    {
        using (Stream file = File.Create(filepath))
        {
            Serializer.Serialize<T>(file, t);
            file.Flush();
            file.Close();
        }
    }

    //读取文件中的内容
    public static T DeSerializerFromFile<T>(string filepath)
    {
        using (Stream file = File.OpenRead(filepath))
        {
            return Serializer.Deserialize<T>(file);
        }
    }

    //清除文件内容
    public static void ClearFile()
    {
        File.WriteAllText(filepath, string.Empty);
        Debug.Log("清除成功！！！");
    }

    //拼接字符串
    public static string ConcatPath(string str, string str1)
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendFormat("{0}{1}", str, str1);
        return stringBuilder.ToString();
    }
}
