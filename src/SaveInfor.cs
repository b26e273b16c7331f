// One piece of a level layout, as stored in Resources/Level*.xml.
[System.Serializable]
public class SaveInfor
{
    public int Id;
    public string Type;
    /// <summary>The piece's position as "x,y,z" (see ExtensionMethods.MyExtensions).</summary>
    public string ToDo;
}
