/*
 * Moves this object under the UIController's object at Start and places it at a fixed world
 * position.
 */
using UnityEngine;

public class Unparent : MonoBehaviour
{
    public Transform parent;
    Vector3 pos = new Vector3(-75f, -37.5f, 0f);

    void Start()
    {
        gameObject.transform.SetParent(UIController.Instance.gameObject.transform);
        gameObject.transform.position = pos;
    }
}
