/*
 * Draws three IMGUI labels on each GUI pass: frame rate as 1 / deltaTime to one decimal, and total
 * allocated and Mono-used memory in whole kilobytes.
 */
using UnityEngine;
using UnityEngine.Profiling;

public class PerformanceDisplay : MonoBehaviour
{

    void OnGUI()
    {
        GUILayout.Label($"FPS: {(1f / Time.deltaTime):F1}");
        GUILayout.Label($"GC Alloc: {Profiler.GetTotalAllocatedMemoryLong() / 1024} KB");
        GUILayout.Label($"Mono Used: {Profiler.GetMonoUsedSizeLong() / 1024} KB");
    }
}
