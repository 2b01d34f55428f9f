/*
 * Caches this object's Animation component at start and holds a fall clip assigned in the editor.
 */
using UnityEngine;

public class FallAnimation : MonoBehaviour {

    Animation anim;

    public AnimationClip fallAnim;

    void Start()
    {
        anim = GetComponent<Animation>();
    }

    public void PlayFallAnimation()
    {
    }
}
