/*
 * Plays an idle-then-dance loop on an Animator until an outside call interrupts it with a battle
 * cry; the shared isSelected flag links the coroutine, PlayBattlecry and ResetToIdle.
 */
using System.Collections;
using UnityEngine;

public class CharacterAnimationController : MonoBehaviour
{
    [SerializeField] private Animator _animator;
    private bool isSelected;

    private void Start()
    {
        StartCoroutine(IdleThenDanceRoutine());
    }

    private IEnumerator IdleThenDanceRoutine()
    {
        Debug.Log("IdleThenDanceRoutine başladı");
        yield return new WaitForSeconds(4f);

        // isSelected is only checked once per full 10-second cycle, at the loop's head.
        while (!isSelected)
        {
            Debug.Log("Dans başlıyor");
            _animator.SetBool("IsDance", true);
            yield return new WaitForSeconds(6f);
            Debug.Log("Dans bitiyor");
            _animator.SetBool("IsDance", false);
            _animator.SetBool("BattleIdle", true);
            yield return new WaitForSeconds(4f);
        }
        Debug.Log("isSelected true oldu, coroutine bitti");
    }

    public void PlayBattlecry()
    {
        // Because of this guard, repeated battle-cry calls do nothing until ResetToIdle clears the
        // flag.
        if (isSelected) return;
        isSelected = true;
        _animator.SetBool("IsDance", false);
        _animator.SetBool("BattlecryBool", true);
    }

         public void ResetToIdle()
    {
        // If the coroutine has already seen the flag and exited, clearing it here does not restart
        // the dance loop; if the coroutine has not reached its loop check yet, it goes on dancing.
        isSelected = false;
        _animator.SetBool("IsDance", false);
        _animator.SetBool("BattlecryBool", false);
        _animator.SetBool("BattleIdle", true);
    }
}
