/*
 * Teleports the player on touch: when a Player-tagged collider enters this trigger, the
 * playercontroller object moves to outPos and the main camera takes outPos's rotation.
 */
using UnityEngine;

public class TeleportPortal : MonoBehaviour 
{
    public Transform outPos;
    public GameObject particles;
    GameObject player,fpsCamera;

    void Start()
    {
        player = FindObjectOfType<playercontroller>().gameObject;
        fpsCamera = Camera.main.gameObject;
    }


    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
            player.transform.position = outPos.position;
            fpsCamera.transform.rotation = outPos.rotation;
        }
    }
}
