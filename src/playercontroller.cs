/*
 * Holds the player's hit points and moves the player through a jump pad's arc. While onJumper is
 * set, each frame adds a slice of the jump's total offset. Damage starts the GameController's
 * death routine only the first time hit points reach zero.
 */
using UnityEngine;

public class playercontroller : MonoBehaviour
{
    public float hitpoints = 100;
    public Transform faceTransform;

    public bool respondstoInput = true;
    public bool onJumper;
    public float jumpinterval;
    public float jumpHeight;
    public float jumperXPos;
    public float jumperZPos;

    float jumpTime;
    bool isDead;

    /// <summary>
    /// While onJumper, moves the player by (jumperXPos, jumpHeight, jumperZPos) in all, spread
    /// evenly over jumpinterval seconds, then hands input back.
    /// </summary>
    void Update()
    {
        if (onJumper)
        {
            // MoveTowards caps time at jumpinterval, so the slices add up exactly to the offset;
            // e.g. a 0.5 s jump at 0.2 s frames moves 40%, 40%, then 20%.
            float time = Mathf.MoveTowards(jumpTime, jumpinterval, Time.deltaTime);
            transform.position += new Vector3(jumperXPos, jumpHeight, jumperZPos) * ((time - jumpTime) / jumpinterval);
            jumpTime = time;
            // The exact comparison holds because MoveTowards returns the target itself on the
            // final step.
            if (jumpTime == jumpinterval)
            {
                jumpTime = 0;
                onJumper = false;
                respondstoInput = true;
            }
        }
    }

    public void Damage(float damage, string enemyName)
    {
        hitpoints -= damage;
        // isDead keeps later hits from starting the death routine again.
        if (hitpoints <= 0 && !isDead)
        {
            isDead = true;
            StartCoroutine(GameController.Instance.PlayerDeath(enemyName));
        }
    }
}
