/*
 * Persists objects with BinaryFormatter as files named after the key with a .bin extension under
 * Unity's persistent data path. Saved objects must be serializable; Load returns the type's
 * default when no file exists and throws on a cast if the stored type does not match T.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class StorageService
{
    public StorageService()
    {
    }

    public void Save(System.Object objectToSave, string key)
    {
        // A key holding a path separator or invalid file-name characters would change or break the
        // resulting path.
        string path = Application.persistentDataPath + "/" + key + ".bin";

        BinaryFormatter bf = new BinaryFormatter();
        using FileStream stream = new FileStream(path, FileMode.Create);

        bf.Serialize(stream, objectToSave);
        stream.Close();
    }

    public T Load<T>(string key)
    {
        string path = Application.persistentDataPath + "/" + key + ".bin";

        if (!File.Exists(path))
        {
            return default(T);
        }

        BinaryFormatter bf = new BinaryFormatter();
        using FileStream stream = new FileStream(path, FileMode.Open);

        System.Object objectLoad = bf.Deserialize(stream);
        stream.Close();

        return (T)objectLoad;
    }
}
