/*
 * Moves this IK end point onto the target, such as a fired missile, each frame. Once the target is
 * unset or destroyed, it slerps back toward rest until it is within about 0.22 units.
 */
using UnityEngine;

public class TentacleIK : MonoBehaviour
{
    [SerializeField] private Transform rest;
    private Transform target;

    // Update is called once per frame
    void Update()
    {
        if (target != null)
        {
            transform.position = target.position;
        }
        else
        {
            if ((transform.position - rest.position).sqrMagnitude > 0.05f)
            {
                transform.position = Vector3.Slerp(transform.position, rest.position, Time.deltaTime * 20);
            }
        }
    }

    public void SetTarget(Transform inTarget)
    {
        target = inTarget;
    }
}
