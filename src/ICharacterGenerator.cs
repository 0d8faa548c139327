/// <summary>
/// The body sizes a character customizer can change; ApplyCharacterSettings pushes them to the rig.
/// </summary>
public interface ICharacterGenerator
{
    float ArmSizeX { get; set; }
    float ArmSizeY { get; set; }
    float ArmSizeZ { get; set; }
    float HeadSize { get; set; }
    float SpineBellySize { get; set; }
    float HipSize { get; set; }

    void ApplyCharacterSettings();
}
