/*
 * Kill zone: a Player entering it sets hitpoints to 0 and starts the GameController death sequence
 * with no enemy name.
 */
using UnityEngine;

public class PlayerDeath : MonoBehaviour {


	public playercontroller FpsPlayer;
	public UIController ui;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            FpsPlayer.hitpoints = 0;
            StartCoroutine(GameController.Instance.PlayerDeath());
        }
    }
}
