/*
 * Item data asset made from the Create menu: id, name, value, icon, stacking and use flags, count
 * and extra text.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Item", menuName = "New Item/Creat New Item")]
public class Item : ScriptableObject
{
   
    public int id;
    public string itemName;
    public int value;
    public Sprite itemIcon;

    public bool canStackable;

    public bool isUsable;

    public int itemCount;

    public string additionalInfo;
    

  
}
