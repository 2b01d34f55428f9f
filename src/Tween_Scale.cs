/*
 * Pulses the object's uniform scale while isTween is true. Turning the component off stops Update
 * and leaves the scale wherever it was.
 */
using UnityEngine;

public class Tween_Scale : MonoBehaviour
{

    public float MIN_SCALE = .85f;
    public float speed;
    public bool isTween;
    void Start()
    {

    }
    public void ChangeStatus(bool status)
    {
        isTween = status;
    }
    void Update()
    {
        if (isTween)
        {
            // With MIN_SCALE at 0.85, PingPong runs from 0 to 0.15, so the scale swings between
            // 0.85 and 1.
            float scale = MIN_SCALE + Mathf.PingPong(Time.time * speed, 1f - MIN_SCALE);
            transform.localScale = new Vector3(scale, scale, scale);
        }
     
    }
}
