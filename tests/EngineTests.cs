using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
    [Fact]
    public void ScriptRunsThroughAwakeStartUpdateAndAWaitingCoroutine()
    {
        Host.Reset();
        var go = new GameObject("Hero");
        var animator = go.AddComponent<Animator>();
        var health = go.AddComponent<PlayerHealth>();
        Assert.Equal(100f, health.currentHealth); // Awake ran on AddComponent
        var dance = go.AddComponent<CharacterAnimationController>();
        typeof(CharacterAnimationController).GetField("_animator", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dance, animator);
        var text = go.AddComponent<TMPro.TextMeshProUGUI>();
        go.AddComponent<AdjustTimeScale>();
        Host.Frame(); // Start
        Host.scroll = -1f;
        Host.Frame(); // Update reads the wheel
        Assert.Equal("Time Scale : 0.9", text.text);
        Host.Run(4f); // 4 real seconds are 3.6 scaled ones
        Assert.False(animator.GetBool("IsDance"));
        Host.Run(0.5f);
        Assert.True(animator.GetBool("IsDance")); // after WaitForSeconds(4) of scaled time (0.9)
    }
}
