/*
 * Makes a gizmo sphere follow a target object. SetObject snaps it to the target's position and
 * rotation and resets its scale. Every LateUpdate it moves to the target and rescales, so its
 * on-screen size stays roughly constant.
 */
using UnityEngine;

public class RotationSphereController : MonoBehaviour
{
    public GameObject Object;

    private Vector3 _x1Pos, _x2Pos, _y1Pos, _y2Pos;

    private float _normalLenToCamera = 3;
    // Use this for initialization
    void Start()
    {

    }

    void LateUpdate()
    {
        transform.position = Object.transform.position;

        float len = (transform.position - Camera.main.transform.position).magnitude;
        // Scale grows linearly with camera distance: at 3 units it is 1, and at 6 units it is 2.
        float scale = len / _normalLenToCamera;

        transform.localScale = new Vector3(scale, scale, scale);
    }

    public void SetObject(GameObject obj)
    {
        Object = obj;

        transform.position = Object.transform.position;

        transform.rotation = Object.transform.rotation;

        transform.localScale = Vector3.one;
    }


    public Vector3 GetObjectRotation()
    {
        return Object.transform.rotation.eulerAngles;
    }

    public Vector3 GetObjectLocalRotation()
    {
        return Object.transform.localRotation.eulerAngles;
    }
}
