using UnityEngine;

/// <summary>
/// Has no behaviour. EnemyTarget finds targets by the PlayerTarget tag, not by this component.
/// </summary>
public class PlayerTarget : MonoBehaviour {
   
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
