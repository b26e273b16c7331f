// Reads data files shipped in Resources (the level layouts) with XmlSerializer.
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public static class ReadWriteFile
{
    public static T ReadFromResources<T>(string fileName)
    {
        TextAsset asset = Resources.Load<TextAsset>(fileName);
        XmlSerializer serializer = new XmlSerializer(typeof(T));
        using (StringReader reader = new StringReader(asset.text))
            return (T)serializer.Deserialize(reader);
    }
}
