/*
 * Lets the player take weapon and melee items. Entering a Pickup-tagged trigger, unless a reload
 * is in progress, records the item and its weapon index. PickWeapon then drops the current dummy
 * weapon, adds the picked one, starts selecting it and shows its name. For non-melee items it adds
 * the item's ammo if weaponselector's current weapon already equals that index.
 */
using UnityEngine;



public class PickupController : MonoBehaviour
{
    public AudioSource audioSource;
    weaponselector weaponcomponent;
    public int pickupWeaponIndex;
    public PickupItem pickupItem;

    void Awake()
    {
        // The weaponselector must sit on this same object; PickWeapon uses it without a null
        // check.
        weaponcomponent = GetComponent<weaponselector>();
    }

    void OnTriggerEnter(Collider hit)
    {
        // No pickup is taken while reloading; the item stays and can be taken on a later trigger
        // entry.
        if (Globals.isReloading)
        {
            return;
        }

        if (hit.gameObject.tag == "Pickup")
        {
            pickupItem = hit.gameObject.GetComponent<PickupItem>();
            if (pickupItem.pickupType == PickupItem.Type.weapon || pickupItem.pickupType == PickupItem.Type.melee)
            {
                pickupWeaponIndex = hit.gameObject.GetComponent<PickupItem>().weaponIndex;
                PickWeapon();
            }
        }
    }
    void OnTriggerExit(Collider hit)
    {
        if (hit.gameObject.tag == "Pickup")
        {
            // Leaving any Pickup trigger hides the pickup prompt.
            GameController.Instance.uiController.ShowPickupUi(false, "Item", 0);
        }
    }


    public void PickWeapon()
    {
        audioSource.PlayOneShot(pickupItem.pickupSound);
        weaponcomponent.DropDummyWeapon();
        weaponcomponent.AddDummyWeapon(pickupItem);


        StartCoroutine(weaponcomponent.selectWeapon(pickupWeaponIndex));
        UIController.Instance.ShowWeaponName(weaponcomponent.WeaponNames[pickupWeaponIndex]);
        if (pickupItem.pickupType != PickupItem.Type.melee)
        {
            if (weaponcomponent.currentweapon == pickupWeaponIndex)
            {
                weaponcomponent.PickAmmo(pickupWeaponIndex, pickupItem.ammo);
            }
        }
    }
}
