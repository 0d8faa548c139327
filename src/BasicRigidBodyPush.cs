using UnityEngine;

/// <summary>
/// When the CharacterController on this object hits a loose rigidbody in pushLayers, it gives that
/// body a sideways impulse.
/// </summary>
public class BasicRigidBodyPush : MonoBehaviour
{
    public LayerMask pushLayers;     // Hangi layerlar itilebilir olacak
    public bool canPush;             // Bu obje itickmi?
    [Range(0.5f, 5f)] public float strength = 1.1f;     // Ne kadar güçlü itiyor

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (canPush)
        {
            PushRigidBodies(hit);
        }  
    }

    private void PushRigidBodies(ControllerColliderHit hit)
    {
        Rigidbody body = hit.collider.attachedRigidbody;

        // Rigidbody yoksa kinematic ise çık
        if (body == null || body.isKinematic)
        {
            return;
        }

        // Rigidbody'nin layer'ı layerMask'a uymuyorsa çık
        var bodyLayerMask = 1 << body.gameObject.layer;
        // Turns the layer index into its mask bit, e.g. layer 8 gives 1 << 8 = 256, and tests it
        // against the selected layers.
        if ((bodyLayerMask & pushLayers.value) == 0)
        {
            return;
        }

        // yukarıdan aşağı iten ve de çok yavaş fiziğe diren nesneler için (platformların altına girmesi gibi gibi)
        if (hit.moveDirection.y < -0.3f)
        {
            return;
        }

        // Keeps only the horizontal part of the move, so a push never lifts or presses a body
        // down.
        Vector3 pushDir = new Vector3(hit.moveDirection.x, 0f, hit.moveDirection.z);

        // itme gücü katsayısı ile itme kuvvetini uygula
        body.AddForce(pushDir * strength, ForceMode.Impulse);

    }

}
