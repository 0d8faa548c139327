using UnityEngine;

/// <summary>
/// Links a scene object to its Item asset.
/// </summary>
public class ItemController : MonoBehaviour
{
    public Item Item;
    // Bu çismin kalý?p kalmayaca?ýný kontrol eden bayrak (true ise kalýcý, false ise kalýcý deðil)
    public bool isPersistent = false;
}
