/*
 * Binds six sliders and an apply button to whatever ICharacterGenerator SetTargetCharacter
 * receives. The sliders first take the target's current values, and then each one writes into its
 * matching property as it moves. The character is rebuilt only when the button calls
 * ApplyCharacterSettings.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICharacterCustomizer : MonoBehaviour
{
    private ICharacterGenerator character;

    [Header("Sliders")]
    public Slider armSizeXSlider;
    public Slider armSizeYSlider;
    public Slider armSizeZSlider;
    public Slider headSizeSlider;
    public Slider hipSizeXYZ;
    public Slider SpineBellySize;

    [Header("Button")]
    public Button applyButton;

    public void SetTargetCharacter(ICharacterGenerator target)
    {
        character = target;

        // Slider değerlerini doğrudan interface property üzerinden set ediyoruz
        armSizeXSlider.value = character.ArmSizeX;
        armSizeYSlider.value = character.ArmSizeY;
        armSizeZSlider.value = character.ArmSizeZ;
        headSizeSlider.value = character.HeadSize;
        hipSizeXYZ.value = character.HipSize;
        SpineBellySize.value = character.SpineBellySize;

        // Sliderlara dinleyici ekle
        armSizeXSlider.onValueChanged.RemoveAllListeners();
        armSizeYSlider.onValueChanged.RemoveAllListeners();
        armSizeZSlider.onValueChanged.RemoveAllListeners();
        headSizeSlider.onValueChanged.RemoveAllListeners();
        hipSizeXYZ.onValueChanged.RemoveAllListeners();
        applyButton.onClick.RemoveAllListeners();
        SpineBellySize.onValueChanged.RemoveAllListeners();

        armSizeXSlider.onValueChanged.AddListener((val) => character.ArmSizeX = val);
        armSizeYSlider.onValueChanged.AddListener((val) => character.ArmSizeY = val);
        armSizeZSlider.onValueChanged.AddListener((val) => character.ArmSizeZ = val);
        headSizeSlider.onValueChanged.AddListener((val) => character.HeadSize = val);
        hipSizeXYZ.onValueChanged.AddListener((val) => character.HipSize = val);
        SpineBellySize.onValueChanged.AddListener((val) => character.SpineBellySize = val);

        applyButton.onClick.AddListener(() => character.ApplyCharacterSettings());
    }
}
