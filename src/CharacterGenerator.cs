/*
 * Reshapes a rigged character by writing local scales and positions onto bones under skeletonRoot,
 * and keeps the attached CharacterController's center in step with the leg and hip sizes.
 * OnValidate does all the work: it sets the root height and collider center, then looks up each
 * bone by a fixed path through FindSkeletonPart. It then scales hips, legs with feet, spine, arms
 * with hands, head and neck, in that order. The helpers share the controller field and the public
 * size fields, and most of them skip a bone that was not found. Parent scales carry down to child
 * bones, so several calls divide a child's size by its parents' scales to cancel them.
 */
using UnityEngine;

public class CharacterGenerator : MonoBehaviour
{
    [Header("Kol Boyutları")]
    [Range(0.7f, 1f)] public float armSizeX = 1f;
    [Range(0.7f, 1f)] public float armSizeY = 1f;
    [Range(0.7f, 1f)] public float armSizeZ = 1f;

    [Header("El Boyutu Ayarı")]
    [Range(0.7f, 1f)] public float handY = 1f;
    [Range(0.7f, 1f)] public float handX = 1f;
    [Range(0.7f, 1f)] public float handZ = 1f;

    [Header("Bacak Boyutları")]
    [Range(0.7f, 1f)] public float legSizeX = 1f;
    [Range(0.7f, 1f)] public float legSizeY = 1f;
    [Range(0.7f, 1f)] public float legSizeZ = 1f;

    [Header("Ayak Boyutu Ayarı")]
    [Range(0.7f, 1f)] public float footY = 1f;
    [Range(0.7f, 1f)] public float footX = 1f;
    [Range(0.7f, 1f)] public float footZ = 1f;

    [Header("Omurga Boyutları ve Pozisyonları")]
    [Range(0.7f, 1f)] public float spineBellySize = 1f;

    [Header("Kafa ve Boyun Boyutları")]
    [Range(0.8f, 1f)] public float headSize = 1f;
    [Range(0.8f, 1f)] public float neckSize = 1f;
    [Header("Hip Boyutları")]
    [Range(0.7f, 1f)] public float hipSizeXYZ = 1f;

    [Header("İskelet Referansı")]
    public Transform skeletonRoot;
    /// <summary>
    /// Read by UpdateHipSize and RecalculateControllerCenter; OnValidate fetches it as well because
    /// the editor can call OnValidate before Start has run.
    /// </summary>
    private CharacterController controller;
    public float neckY;
    /// <summary>
    /// The path is a slash-separated chain of child names relative to skeletonRoot; null comes
    /// back, with a log entry, when the root is unassigned or the chain breaks.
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

    void Start()
    {
        controller = GetComponent<CharacterController>();
        if (controller == null)
        {
            Debug.LogError("CharacterController not found on the GameObject!");
        }
    }
    /// <summary>
    /// The collider center Y becomes 1 + (1 - scale), so a hip of 0.8 gives 1.2; in OnValidate the
    /// leg updates then overwrite this value through RecalculateControllerCenter.
    /// </summary>
    private void UpdateHipSize(Transform hipPart, float scaleFactor)
    {
        if (hipPart != null)
        {
            // Orijinal pozisyonu kaydet
            Vector3 originalPos = hipPart.position;

            // Boyutu güncelle
            hipPart.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);

            // Yeni pozisyonu al
            Vector3 newPos = hipPart.position;

            // Pozisyon farkını hesapla ve düzelt
            Vector3 posDifference = originalPos - newPos;
            hipPart.position += posDifference;

            // CharacterController merkezini yeni boyuta göre ayarla
            float heightDifference = (1f - scaleFactor) * 1f;
            controller.center = new Vector3(controller.center.x, 1f + heightDifference, controller.center.z);
        }
    }

    /// <summary>
    /// Sets an absolute local Y rather than an offset, so repeated validation gives the same
    /// result; legSizeY 1 and hip 0.8 put the root at 0.9.
    /// </summary>
    private void UpdateCharacterHeight()
    {
        if (skeletonRoot == null)
        {
            Debug.LogError("Skeleton root atanmadı! Lütfen iskelet kökünü belirtin.");
            return;
        }

        // Girdiğiniz diğer iki değerin ortalamasını alıyoruz
        // (Örnek: legSizeY = 0.8, hipSize = 0.6 ise -> (0.8 + 0.6) / 2 = 0.7 Y noktasına gider)
        float rootHeightY = (legSizeY + hipSizeXYZ) / 2f;

        // Mevcut pozisyonu bozmadan sadece Y eksenini değiştiriyoruz
        Vector3 originalPos = skeletonRoot.localPosition;
        skeletonRoot.localPosition = new Vector3(originalPos.x, rootHeightY, originalPos.z);
    }
    /// <summary>
    /// Recomputes the collider center after every leg, so with two legs plus the direct call in
    /// OnValidate it runs three times with the same result.
    /// </summary>
    private void UpdateLegSize(Transform leg, Transform foot, float legX, float legY, float legZ, float footX, float footY, float footZ)
    {
        UpdateLimbSize(leg, foot, legX, legY, legZ, footX, footY, footZ);
        RecalculateControllerCenter();
    }
    /// <summary>
    /// Shorter legs and smaller hips both raise the center: legSizeY 0.8 and hip 0.9 give 1 + (1 -
    /// 0.8) * 0.5 + 0.1 = 1.2, and both at 1 give 1.
    /// </summary>
    private void RecalculateControllerCenter()
    {
        float defaultHeight = 1f;

        // Y ekseninde yapılan ölçekleme için yeni yükseklik hesaplanıyor
        float newHeight = legSizeY / defaultHeight;

        // Bacak kısaldıkça collider merkezi yukarı kaydırılıyor
        float heightDifference = (defaultHeight - newHeight) * 0.5f;

        float normalHeight = 1f + heightDifference + ((1 - hipSizeXYZ) * 1f);

        // Mevcut pozisyonu bozmadan sadece Y eksenini değiştiriyoruz.
        controller.center = new Vector3(controller.center.x, normalHeight, controller.center.z);
    }

    /// <summary>
    /// The editor calls this when inspector values change, and all bone scales are written as
    /// absolute values, so running it again does not compound earlier results.
    /// </summary>
    private void OnValidate()
    {
        if (controller == null)
        {
            controller = GetComponent<CharacterController>();
        }

        UpdateCharacterHeight();
        RecalculateControllerCenter();

        Transform leftArm = FindSkeletonPart("Geometry/Body/mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:LeftShoulder/mixamorig:LeftArm");
        Transform leftHand = FindSkeletonPart("Geometry/Body/mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:LeftShoulder/mixamorig:LeftArm/mixamorig:LeftForeArm/mixamorig:LeftHand");
        Transform rightArm = FindSkeletonPart("Geometry/Body/mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:RightShoulder/mixamorig:RightArm");
        Transform rightHand = FindSkeletonPart("Geometry/Body/mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:RightShoulder/mixamorig:RightArm/mixamorig:RightForeArm/mixamorig:RightHand");

        Transform rightLeg = FindSkeletonPart("Geometry/Body/mixamorig:Hips/mixamorig:RightUpLeg/mixamorig:RightLeg");
        Transform leftLeg = FindSkeletonPart("Geometry/Body/mixamorig:Hips/mixamorig:LeftUpLeg/mixamorig:LeftLeg");
        Transform leftFoot = FindSkeletonPart("Geometry/Body/mixamorig:Hips/mixamorig:LeftUpLeg/mixamorig:LeftLeg/mixamorig:LeftFoot");
        Transform rightFoot = FindSkeletonPart("Geometry/Body/mixamorig:Hips/mixamorig:RightUpLeg/mixamorig:RightLeg/mixamorig:RightFoot");

        Transform spine = FindSkeletonPart("Geometry/Body/mixamorig:Hips/mixamorig:Spine");
        Transform spine1 = FindSkeletonPart("Geometry/Body/mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1");
        Transform head = FindSkeletonPart("Geometry/Body/mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:Neck/mixamorig:Head");
        Transform neck = FindSkeletonPart("Geometry/Body/mixamorig:Hips/mixamorig:Spine/mixamorig:Spine1/mixamorig:Spine2/mixamorig:Neck");
        Transform hipRight = FindSkeletonPart("Geometry/Body/mixamorig:Hips/mixamorig:LeftUpLeg");
        Transform hipLeft = FindSkeletonPart("Geometry/Body/mixamorig:Hips/mixamorig:RightUpLeg");

        UpdateHipSize(hipRight, hipSizeXYZ);
        UpdateHipSize(hipLeft, hipSizeXYZ);

        // The foot sits below the UpLeg bone that the hip pass scaled and below the leg bone, so
        // its size is divided by both: foot 0.9, hip 0.9 and leg 0.8 give a local 1.25, and 0.9 ×
        // 0.8 × 1.25 = 0.9.
        UpdateLegSize(leftLeg, leftFoot, legSizeX, legSizeY, legSizeZ, footX / hipSizeXYZ, footY / hipSizeXYZ, footZ / hipSizeXYZ);
        UpdateLegSize(rightLeg, rightFoot, legSizeX, legSizeY, legSizeZ, footX / hipSizeXYZ, footY / hipSizeXYZ, footZ / hipSizeXYZ);

        // A belly of 0.8 gives Spine1 a scale of 1.25, and 0.8 × 1.25 = 1.
        UpdateSpineSize(spine, spineBellySize);
        UpdateSpineSize(spine1, 1f / spineBellySize); // chest, arms and head keep their own size
        UpdateLimbSize(leftArm, leftHand, armSizeX, armSizeY, armSizeZ, handX, handY, handZ);
        UpdateLimbSize(rightArm, rightHand, armSizeX, armSizeY, armSizeZ, handX, handY, handZ);
        // The head bone lies below the neck bone, so its visible size is headSize times neckSize:
        // 0.9 and 0.8 give 0.72.
        UpdateSpineSize(head, headSize);
        UpdateSpineSize(neck, neckSize);
        // neckY replaces the neck's local Y outright on each validation, so its value must be a
        // position in the parent's space, not an offset.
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
    /// The end part lies below the limb in the hierarchy, so dividing by the limb's new scale
    /// cancels what it inherits: arm X 0.8 and hand 0.9 give a hand local X of 1.125.
    /// </summary>
    private void UpdateLimbSize(Transform limb, Transform endPart, float sizeX, float sizeY, float sizeZ, float endPartX, float endPartY, float endPartZ)
    {
        if (limb != null)
        {
            limb.localScale = new Vector3(sizeX, sizeY, sizeZ);
        }

        if (endPart != null)
        {
            endPart.localScale = new Vector3(
                endPartX / limb.localScale.x,
                endPartY / limb.localScale.y,
                endPartZ / limb.localScale.z
            );
        }
    }

    /// <summary>
    /// A uniform local scale; every bone below this one inherits it unless a later call divides it
    /// back out.
    /// </summary>
    private void UpdateSpineSize(Transform spinePart, float sizeSpine)
    {
        if (spinePart != null)
        {
            spinePart.localScale = new Vector3(sizeSpine, sizeSpine, sizeSpine);
        }
    }
}
