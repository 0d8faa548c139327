using UnityEngine;

/// <summary>
/// Carries the chosen character from the selection menu into Level1. The first instance survives
/// scene loads; later copies destroy themselves.
/// </summary>
public class CharacterSelectionData : MonoBehaviour
{
    public static CharacterSelectionData Instance;

    public GameObject selectedCharacterPrefab;
    public Vector3 selectedCharacterOffset;
    public Vector3 selectedCharacterRotation;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
