// Stand-in for the standard SmoothFollow camera script: keeps the offset to Target that it had at Start,
// with no damping; with Target null the camera stays where it is.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform Target;
    Vector3 offset;

    void Start()
    {
        offset = transform.position - Target.position;
    }

    void LateUpdate()
    {
        if (Target != null)
            transform.position = Target.position + offset;
    }
}
