/*
 * Holds bullet data in four separate arrays; nothing here checks that their lengths match.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New BulletScriptable", menuName = "BulletScriptable")]
public class BulletScriptable : ScriptableObject
{
    public GameObject[] bulletPrefabs;
    public float[] bulletDamages;
    public AudioClip[] bulletSounds;
    public float[] bulletFireRates;
}
