using UnityEngine;

/// <summary>
/// Puts the player at spawnPoint using the offset and rotation from CharacterSelectionData. It
/// reuses an existing tagged player or spawns the selected prefab.
/// </summary>
public class GamePlayInitializer : MonoBehaviour
{
    public Transform spawnPoint;

    void Start()
    {
        GameObject existingPlayer = GameObject.FindWithTag("Player");
        if (existingPlayer != null)
        {
            // This branch reads CharacterSelectionData.Instance without a null check, unlike the
            // branch below. An enabled CharacterController could undo the move, so it is off
            // while the player is placed.
            CharacterController controller = existingPlayer.GetComponent<CharacterController>();
            if (controller != null) controller.enabled = false;
            existingPlayer.transform.position = spawnPoint.position + CharacterSelectionData.Instance.selectedCharacterOffset;
            existingPlayer.transform.rotation = Quaternion.Euler(CharacterSelectionData.Instance.selectedCharacterRotation);
            if (controller != null) controller.enabled = true;

            // Animatoru resetle
            Animator anim = existingPlayer.GetComponent<Animator>();
            if (anim != null)
            {
                // Rebind followed by Update(0) returns the Animator to its default pose at once,
                // so a carried-over character does not keep its previous animation state.
                anim.Rebind();
                anim.Update(0f);
            }

            BindPlayerHealth(existingPlayer);

        }
        else if (CharacterSelectionData.Instance != null && CharacterSelectionData.Instance.selectedCharacterPrefab != null)
        {
            GameObject newPlayer = Instantiate(
                CharacterSelectionData.Instance.selectedCharacterPrefab,
                spawnPoint.position + CharacterSelectionData.Instance.selectedCharacterOffset,
                Quaternion.Euler(CharacterSelectionData.Instance.selectedCharacterRotation)
            );

            BindPlayerHealth(newPlayer);

        }
        else
        {
            Debug.LogWarning("Seçilen karakter prefab'ı bulunamadı!");
        }
    }

    void BindPlayerHealth(GameObject character)
    {
        GameUIManager ui = FindObjectOfType<GameUIManager>();
        PlayerHealth health = character.GetComponent<PlayerHealth>();
        if (ui != null && health != null)
        {
            ui.BindToPlayer(health);
            // Health is reset after the UI is bound, so the reset appears on the slider straight
            // away.
            health.ResetHealth();
            // The handler is added on every bind, so binding the same PlayerHealth twice would
            // show the panel twice per death. A PlayerDeathHandler on the character opens the
            // panel itself after the death animation.
            if (character.GetComponent<PlayerDeathHandler>() == null) health.OnPlayerDeath += ui.ShowDeathPanel;
        }
    }


}
