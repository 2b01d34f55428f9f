using System.Collections;
using UnityEngine;

public class weaponselector : MonoBehaviour
{
    public GameObject[] weapons;
    public string[] WeaponNames;
    public Sprite[] weaponsprites;
    public int currentweapon;
    public int[] ammo;

    PickupItem dummyWeapon;

    /// <summary>
    /// Waits one frame while the held weapon is put away, so currentweapon still holds the old slot
    /// right after StartCoroutine. An index with no slot leaves no weapon active.
    /// </summary>
    public IEnumerator selectWeapon(int index)
    {
        yield return null;
        for (int i = 0; i < weapons.Length; i++)
        {
            weapons[i].SetActive(i == index);
        }
        currentweapon = index;
    }

    public void PickAmmo(int index, int amount)
    {
        ammo[index] += amount;
    }

    /// <summary>
    /// Takes the picked item out of the level; untagging it stops it being picked again.
    /// </summary>
    public void AddDummyWeapon(PickupItem item)
    {
        dummyWeapon = item;
        item.gameObject.tag = "Untagged";
        item.gameObject.SetActive(false);
    }

    public void DropDummyWeapon()
    {
        if (!dummyWeapon)
        {
            return;
        }
        dummyWeapon.Drop(dummyWeapon.ammo);
        dummyWeapon.transform.position = transform.position;
        dummyWeapon = null;
    }
}
