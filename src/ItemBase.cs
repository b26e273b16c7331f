/*
 * Converts a map item to and from a SaveInfor record: GetInfor packs Id, Type and world position
 * as text, and SetInfor restores them, setting the local position shifted right by
 * ManagerController.lengOfMap.
 */
using UnityEngine;
using ExtensionMethods;

public class ItemBase : MonoBehaviour
{
    public string Type;
    public int Id;
    public SaveInfor GetInfor()
    {
        return new SaveInfor()
        {
            Id = Id,
            Type = Type,
            ToDo = transform.position.MyString()
        };
    }

    public void SetInfor(SaveInfor item)
    {
        Id = item.Id;
        Type = item.Type;
        transform.localPosition = item.ToDo.MyVector3() + Vector3.right * ManagerController.lengOfMap;
    }
}
