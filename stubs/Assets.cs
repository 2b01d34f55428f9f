// Stand-ins for bought asset code the enemies use: the off-screen indicator (Greyman), the
// projectile effect settings, the rocket launcher, the corpse remover and the Android permission
// check. Each does only the small part the game calls.
using System.Collections.Generic;
using UnityEngine;

namespace Greyman
{
    /// <summary>
    /// Keeps the targets that get an on-screen arrow while they are off screen.
    /// </summary>
    public class OffScreenIndicator : MonoBehaviour
    {
        public static OffScreenIndicator Instance;

        public List<Transform> Targets = new List<Transform>();

        void Awake()
        {
            Instance = this;
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void AddIndicator(Transform target, int indicatorId)
        {
            if (!Targets.Contains(target))
            {
                Targets.Add(target);
            }
        }

        public void RemoveIndicator(Transform target)
        {
            Targets.Remove(target);
        }
    }
}

/// <summary>
/// Settings of a projectile effect: the object it flies at.
/// </summary>
public class EffectSettings : MonoBehaviour
{
    public GameObject Target;
}

/// <summary>
/// Fires one missile per Shoot.
/// </summary>
public class WeaponLauncher : MonoBehaviour
{
    public int ShotCount;

    public void Shoot()
    {
        ShotCount++;
        Debug.Log("Missile fired by " + name);
    }
}

/// <summary>
/// Destroys its GameObject once it has been enabled for bodyStayTime seconds. Disabling it
/// cancels the removal, and bodyStayTime is read each frame, so it may be set just after enabling.
/// </summary>
public class RemoveBody : MonoBehaviour
{
    public float bodyStayTime = 5f;

    private float enabledTime;
    private bool removed;

    void OnEnable()
    {
        enabledTime = 0f;
    }

    void Update()
    {
        enabledTime += Time.deltaTime;
        if (!removed && enabledTime >= bodyStayTime)
        {
            removed = true;
            Destroy(gameObject);
        }
    }
}

/// <summary>
/// A device where no permission is granted.
/// </summary>
public static class AndroidPermissionsManager
{
    public static bool IsPermissionGranted(string permission)
    {
        return false;
    }
}
