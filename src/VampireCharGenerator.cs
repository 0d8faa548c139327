/*
 * Reshapes the rigged character under skeletonRoot by writing local scales and positions onto
 * bones found by fixed paths, and exposes six size fields through the ICharacterGenerator
 * properties. The property setters only store values, and the rig changes only when OnValidate
 * runs: the editor calls it when inspector values change, and ApplyCharacterSettings calls it at
 * run time. OnValidate sets the root height, then scales hips, arms with hands, legs with feet,
 * spine, head and neck. Where a child bone should keep its own size, its scale is divided by its
 * parents' scales.
 */
using UnityEngine;

public class VampireCharGenerator : MonoBehaviour, ICharacterGenerator
{
    [Header("Kol Boyutları")]
    [Range(0.7f, 1f)]
    [SerializeField] private float armSizeX = 1f;
    [Range(0.7f, 1f)]
    [SerializeField] private float armSizeY = 1f;
    [Range(0.7f, 1f)]
    [SerializeField] private float armSizeZ = 1f;

    [Header("El Boyutu Ayarı")]
    [Range(0.7f, 1f)]
    [SerializeField] private float handY = 1f;
    [Range(0.7f, 1f)]
    [SerializeField] private float handX = 1f;
    [Range(0.7f, 1f)]
    [SerializeField] private float handZ = 1f;

    [Header("Bacak Boyutları")]
    [Range(0.7f, 1f)]
    [SerializeField] private float legSizeX = 1f;
    [Range(0.7f, 1f)]
    [SerializeField] private float legSizeY = 1f;
    [Range(0.7f, 1f)]
    [SerializeField] private float legSizeZ = 1f;

    [Header("Ayak Boyutu Ayarı")]
    [Range(0.7f, 1f)]
    [SerializeField] private float footY = 1f;
    [Range(0.7f, 1f)]
    [SerializeField] private float footX = 1f;
    [Range(0.7f, 1f)]
    [SerializeField] private float footZ = 1f;

    [Header("Omurga Boyutları ve Pozisyonları")]
    [Range(0.7f, 1f)]
    [SerializeField] private float spineBellySize = 1f;

    [Header("Kafa ve Boyun Boyutları")]
    [Range(0.8f, 1f)]
    [SerializeField] private float headSize = 1f;
    [Range(0.8f, 1f)]
    [SerializeField] private float neckSize = 1f;
    [Header("Hip Boyutları")]
    [Range(0.7f, 1f)]
    [SerializeField] private float hipSizeXYZ = 1f;

    [Header("İskelet Referansı")]
    public Transform skeletonRoot;
    /// <summary>
    /// Written as the neck's absolute local Y on each validation, not as an offset.
    /// </summary>
    public float neckY;

    /// <summary>
    /// These setters bypass the Range attributes, which clamp only in the inspector, so the values
    /// arrive unclamped, exactly as the UI sliders send them.
    /// </summary>
    public float ArmSizeX { get => armSizeX; set => armSizeX = value; }
    public float ArmSizeY { get => armSizeY; set => armSizeY = value; }
    public float ArmSizeZ { get => armSizeZ; set => armSizeZ = value; }
    public float HeadSize { get => headSize; set => headSize = value; }
    public float SpineBellySize { get => spineBellySize; set => spineBellySize = value; }
    public float HipSize { get => hipSizeXYZ; set => hipSizeXYZ = value; }

    /// <summary>
    /// Resolves a slash-separated child path from skeletonRoot; a missing root or a broken chain
    /// returns null, with a log entry, and the callers skip that bone.
    /// </summary>
    private Transform FindSkeletonPart(string path)
    {
        if (skeletonRoot == null)
        {
            Debug.LogError("Skeleton root atanmadı! Lütfen iskelet kökünü belirtin.");
            return null;
        }

        Transform part = skeletonRoot.Find(path);
        if (part == null)
        {
            Debug.LogWarning($"'{path}' isimli iskelet parçası bulunamadı!");
        }
        return part;
    }

    private void UpdateCharacterHeight()
    {
        // When the root is missing this returns quietly, but each of the fourteen lookups in
        // OnValidate still logs its own error.
        if (skeletonRoot == null) return;

        float rootHeightY = (legSizeY + hipSizeXYZ) / 2f;

        // Yükseklik Transform Ayarı
        Vector3 originalPos = skeletonRoot.localPosition;
        skeletonRoot.localPosition = new Vector3(originalPos.x, rootHeightY, originalPos.z);
    }

    /// <summary>
    /// Hips are scaled before the legs, so leg and foot scales are set on children of an already
    /// scaled hip; the foot values are divided by the hip size so the foot keeps its own size.
    /// </summary>
    private void OnValidate()
    {
        // Height comes first because it reads only the size fields and moves the root, not the
        // bones found below.
        UpdateCharacterHeight();

        Transform leftArm = FindSkeletonPart("Geometry/VampireBody/mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:LeftShoulder/mixamorig:LeftArm");
        Transform leftHand = FindSkeletonPart("Geometry/VampireBody/mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:LeftShoulder/mixamorig:LeftArm/mixamorig:LeftForeArm/mixamorig:LeftHand");
        Transform rightArm = FindSkeletonPart("Geometry/VampireBody/mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:RightShoulder/mixamorig:RightArm");
        Transform rightHand = FindSkeletonPart("Geometry/VampireBody/mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:RightShoulder/mixamorig:RightArm/mixamorig:RightForeArm/mixamorig:RightHand");

        Transform rightLeg = FindSkeletonPart("Geometry/VampireBody/mixamorig:Hips/mixamorig:RightUpLeg/mixamorig:RightLeg");
        Transform leftLeg = FindSkeletonPart("Geometry/VampireBody/mixamorig:Hips/mixamorig:LeftUpLeg/mixamorig:LeftLeg");
        Transform leftFoot = FindSkeletonPart("Geometry/VampireBody/mixamorig:Hips/mixamorig:LeftUpLeg/mixamorig:LeftLeg/mixamorig:LeftFoot");
        Transform rightFoot = FindSkeletonPart("Geometry/VampireBody/mixamorig:Hips/mixamorig:RightUpLeg/mixamorig:RightLeg/mixamorig:RightFoot");

        Transform spine = FindSkeletonPart("Geometry/VampireBody/mixamorig:Hips/mixamorig:Spine");
        Transform spine1 = FindSkeletonPart("Geometry/VampireBody/mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1");
        Transform head = FindSkeletonPart("Geometry/VampireBody/mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:Neck/mixamorig:Head");
        Transform neck = FindSkeletonPart("Geometry/VampireBody/mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:Neck");
        Transform hipRight = FindSkeletonPart("Geometry/VampireBody/mixamorig:Hips/mixamorig:LeftUpLeg");
        Transform hipLeft = FindSkeletonPart("Geometry/VampireBody/mixamorig:Hips/mixamorig:RightUpLeg");

        UpdateHipSize(hipRight, hipSizeXYZ);
        UpdateHipSize(hipLeft, hipSizeXYZ);

        // The hand lies below the arm, so its scale is divided by the arm's: an arm X of 0.8 and a
        // hand of 0.9 give a local 1.125.
        UpdateLimbSize(leftArm, leftHand, armSizeX, armSizeY, armSizeZ, handX, handY, handZ);
        UpdateLimbSize(rightArm, rightHand, armSizeX, armSizeY, armSizeZ, handX, handY, handZ);

        // The foot also inherits the hip scale set above, hence the extra division: foot 0.9, hip
        // 0.9 and leg 0.8 give a local 1.25, and 0.9 × 0.8 × 1.25 = 0.9.
        UpdateLimbSize(leftLeg, leftFoot, legSizeX, legSizeY, legSizeZ, footX / hipSizeXYZ, footY / hipSizeXYZ, footZ / hipSizeXYZ);
        UpdateLimbSize(rightLeg, rightFoot, legSizeX, legSizeY, legSizeZ, footX / hipSizeXYZ, footY / hipSizeXYZ, footZ / hipSizeXYZ);

        // Spine1 gets the reciprocal of the belly scale: 0.8 becomes 1.25, and 0.8 × 1.25 = 1.
        UpdateSpineSize(spine, spineBellySize);
        UpdateSpineSize(spine1, 1f / spineBellySize); // chest, arms and head keep their own size
        // The head lies below the neck, so its visible size is headSize times neckSize: 0.9 and
        // 0.8 give 0.72.
        UpdateSpineSize(head, headSize);
        UpdateSpineSize(neck, neckSize);
        UpdateNeckYPosition(neck, neckY);
    }

    private void UpdateNeckYPosition(Transform part, float newY)
    {
        if (part != null)
        {
            Vector3 currentPosition = part.localPosition;
            part.localPosition = new Vector3(currentPosition.x, newY, currentPosition.z);
        }
    }

    /// <summary>
    /// The end part is rescaled only when both bones were found, since its size is computed from
    /// the limb's new scale.
    /// </summary>
    private void UpdateLimbSize(Transform limb, Transform endPart, float sizeX, float sizeY, float sizeZ, float endPartX, float endPartY, float endPartZ)
    {
        if (limb != null)
        {
            limb.localScale = new Vector3(sizeX, sizeY, sizeZ);
        }

        if (endPart != null && limb != null)
        {
            endPart.localScale = new Vector3(
                endPartX / limb.localScale.x,
                endPartY / limb.localScale.y,
                endPartZ / limb.localScale.z
            );
        }
    }

    private void UpdateSpineSize(Transform spinePart, float sizeSpine)
    {
        if (spinePart != null)
        {
            spinePart.localScale = new Vector3(sizeSpine, sizeSpine, sizeSpine);
        }
    }

                /// <summary>
                /// Saves the world position before the uniform scale is applied and restores it
                /// afterwards, so the bone stays in place.
                /// </summary>
                private void UpdateHipSize(Transform hipPart, float scaleFactor)
    {
        if (hipPart != null)
        {
            Vector3 originalPos = hipPart.position;

            hipPart.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);

            Vector3 newPos = hipPart.position;

            Vector3 posDifference = originalPos - newPos;
            hipPart.position += posDifference;
        }
    }

    /// <summary>
    /// Gives run-time callers such as the UI apply button the same rebuild the inspector triggers;
    /// property changes stay invisible on the rig until this runs.
    /// </summary>
    public void ApplyCharacterSettings()
    {
        Debug.Log("Vampire karakter ayarları uygulandı!");
        OnValidate();
    }
}
