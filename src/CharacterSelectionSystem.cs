/*
 * Shows one selectable character at a time at a spawn point: Navigate instantiates the current
 * entry's prefab with its offset and rotation, fills the title, description and counter texts, and
 * hands the spawned object's ICharacterGenerator, if it has one, to the customizer. Pressing play
 * keeps the spawned object across scene loads, copies the chosen prefab, offset and rotation into
 * CharacterSelectionData.Instance, and loads "Level1" after a three-second delay. Whenever the
 * character panel is inactive, the spawned character is destroyed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CharacterSelectionSystem : MonoBehaviour
{
    [System.Serializable]
    public class CharacterData
    {
        public string characterName;
        public string characterDescription;
        public GameObject characterPrefab;
        public Vector3 characterOffset;
        public Vector3 characterRotation;
    }

    public CharacterData[] characters;
    public CharacterAnimationController currentAnimControl;
    private int currentIndex = 0;
    private GameObject currentCharacter;
    public Transform spawnLocation;
    public Text title;
    public Text description;
    public Text navigationDetails;
    public GameObject characterPanel;
    public GameObject loadingPanel;
    public UICharacterCustomizer uiCustomizer;

    private void Start()
    {
        currentIndex = 0;
        Navigate(0);
    }

    private void Update()
    {
        // This runs every frame, so the displayed character disappears as soon as the panel is
        // switched off, and nothing here spawns it again until Navigate is next called.
        if (!characterPanel.activeSelf)
        {
            DeactivateCharacter();
        }
    }

    /// <summary>
    /// Moves by i entries with wraparound, then replaces the shown character. Adding
    /// characters.Length before the modulo keeps the index non-negative when stepping back: with 4
    /// characters at index 0, (4 + 0 - 1) % 4 = 3. A step of 0 respawns the current entry.
    /// </summary>
    public void Navigate(int i)
    {
        // While the panel or any parent is inactive, the index and UI stay unchanged, so Start's
        // call spawns nothing if the panel starts hidden.
        if (!characterPanel.activeInHierarchy) return;

        // Wrap index properly
        currentIndex = (characters.Length + currentIndex + i) % characters.Length;

        // Destroy existing character
        if (currentCharacter != null)
            Destroy(currentCharacter);

        // Instantiate new character
        currentCharacter = Instantiate(
            characters[currentIndex].characterPrefab,
            spawnLocation.position + characters[currentIndex].characterOffset,
            Quaternion.Euler(characters[currentIndex].characterRotation)
        );
        

        // Set animation controller
        currentAnimControl = currentCharacter.GetComponent<CharacterAnimationController>();

        // Update UI
        title.text = characters[currentIndex].characterName;
        description.text = characters[currentIndex].characterDescription;
        // The counter is 1-based, so index 2 of 4 reads "3 / 4".
        navigationDetails.text = (currentIndex + 1).ToString() + " / " + characters.Length.ToString();
        
        ICharacterGenerator generator = currentCharacter.GetComponent<ICharacterGenerator>();
        // The customizer is only retargeted when both exist; otherwise it keeps whatever target it
        // had before.
        if (generator != null && uiCustomizer != null)
        {
            uiCustomizer.SetTargetCharacter(generator);
        }

    }


    public void OnPlayButtonClicked()
    {
        if (currentAnimControl != null)
        {
            currentAnimControl.PlayBattlecry();
        }
    
        // Moving the instance out of this scene means the load of Level1 does not unload it.
        DontDestroyOnLoad(currentCharacter); // Keep the character alive
    
        // Pass the selected character prefab, offset and rotation to the next scene
        CharacterSelectionData.Instance.selectedCharacterPrefab = characters[currentIndex].characterPrefab;
        CharacterSelectionData.Instance.selectedCharacterOffset = characters[currentIndex].characterOffset;
        CharacterSelectionData.Instance.selectedCharacterRotation = characters[currentIndex].characterRotation;

        StartCoroutine(LoadSceneWithDelay()); // Start the coroutine to load the scene with a delay
    }

    private IEnumerator LoadSceneWithDelay()
    {
        if (loadingPanel != null)
        {
            loadingPanel.SetActive(true); // Show loading screen
        }

        // WaitForSeconds counts scaled time, so with Time.timeScale at 0 the scene load never
        // starts.
        yield return new WaitForSeconds(3f);
        SceneManager.LoadScene("Level1");
    }

    
    /// <summary>
    /// Clearing the reference as well as destroying makes later calls find null and do nothing.
    /// </summary>
    private void DeactivateCharacter()
    {
        if (currentCharacter != null)
        {
            Destroy(currentCharacter);
            currentCharacter = null;
        }
    }
}
