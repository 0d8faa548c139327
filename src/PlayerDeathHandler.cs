/*
 * Listens for the PlayerHealth death event on the same object and runs a death sequence. It zeroes
 * the held input, switches off the CharacterController and fires the animator's Die trigger. After
 * 2.5 seconds it asks the scene's GameUIManager to show the death panel. The subscription is made
 * in Awake and removed in OnDestroy.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using StarterAssets;

public class PlayerDeathHandler : MonoBehaviour
{
    private Animator _animator;
    private PlayerHealth _health;
    private CharacterController _controller;
    private StarterAssetsInputs _input;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _health = GetComponent<PlayerHealth>();
        _controller = GetComponent<CharacterController>();
        _input = GetComponent<StarterAssetsInputs>();

        // With no PlayerHealth on this object nothing subscribes, so the death sequence never
        // runs.
        if (_health != null)
        {
            _health.OnPlayerDeath += OnPlayerDeath;
        }
    }

    private void OnDestroy()
    {
        if (_health != null)
        {
            _health.OnPlayerDeath -= OnPlayerDeath;
        }
    }

    private void OnPlayerDeath()
    {
        StartCoroutine(HandleDeathSequence());
    }




    private IEnumerator HandleDeathSequence()
    {
        if (_input != null)
        {
            // Clears the last held move, jump and sprint values so the character is not left
            // moving, jumping or sprinting after death.
            _input.move = Vector2.zero;
            _input.jump = false;
            _input.sprint = false;
        }

        if (_controller != null)
        {
            // The controller stays off until PlayerHealth.ResetHealth switches it back on.
            _controller.enabled = false;
        }

        if (_animator != null)
        {
            _animator.SetTrigger("Die");
        }

        // This is a scaled wait, so it stretches or stalls with Time.timeScale, and the death
        // panel only appears after it.
        yield return new WaitForSeconds(2.5f);

        // UI Panelini sahnedeki UIManager üzerinden aç
        GameUIManager uiManager = FindObjectOfType<GameUIManager>();
        if (uiManager != null)
        {
            uiManager.ShowDeathPanel(); // Bu zaten panel açıyor
        }
        else
        {
            Debug.LogWarning("GameUIManager sahnede bulunamadı!");
        }
    }

}
