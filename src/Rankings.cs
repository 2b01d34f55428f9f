/*
 * Holds one ranking row's UI fields and forwards its double-reward button to
 * UIController.DoubleReward.
 */
using UnityEngine;
using UnityEngine.UI;

public class Rankings : MonoBehaviour {



	public Text num;
	public Text name;
	public Text kills;
	public Text reward;
	public Image flag;
	public GameObject doubleReward;



	public void  DoubleReward()
	{
        UIController.Instance.DoubleReward();
    }
}
