/*
 * Describes a world pickup as melee, weapon, health or ammo. Drop re-enables the item under
 * pickupParent with the given ammo, lets it fall with a small push along world forward, and tags
 * it Pickup one second later.
 */
using UnityEngine;

public class PickupItem : MonoBehaviour
{
    Rigidbody rb;
    public enum Type { melee, weapon, health, ammo };
    public Type pickupType;
    public int weaponIndex;
    public int ammo;

    public AudioClip pickupSound;

    public Transform pickupParent;
    public void Drop(int ammo)
    {
        this.ammo = ammo;
        gameObject.SetActive(true);
        gameObject.transform.SetParent(pickupParent);
        if (!rb)
            rb = GetComponent<Rigidbody>();
        rb.useGravity = true;
        rb.AddForce(Vector3.forward, ForceMode.Impulse);
        // PickupController reacts only to the Pickup tag, so a freshly dropped item can't be
        // picked up for its first second.
        Invoke("SetTag", 1f);
        print("Drop ");
    }

    void SetTag()
    {
        gameObject.tag = "Pickup";
    }
}
