/*
 * Plays zoneClip via AudioManager on the first entry by a Player-tagged collider.
 */
using UnityEngine;

public class ZoneAudioTrigger : MonoBehaviour
{
    public AudioType audioType = AudioType.OneShot;  // Her trigger'ın tipi farklı olabilir
    public AudioClip zoneClip;          
    public bool loop;          
    public float volume = 1f;
    private bool hasPlayed = false;

    private void OnTriggerEnter(Collider other)
    {
        if (hasPlayed) return;
        if (other.CompareTag("Player") && zoneClip != null)
        {
            AudioManager.Instance.PlayZoneAudio(audioType, zoneClip, volume, loop);
            // Set only after a play, so non-player entries or a missing clip leave it armed.
            hasPlayed = true;
        }
    }
}
