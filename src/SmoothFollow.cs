/*
 * Camera rig that, late each frame, eases its yaw toward a fixed angle and its height toward the
 * target's height plus an offset, sits distance units back along that yaw, aims at the target,
 * then slides sideways.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow C#")]
public class SmoothFollow : MonoBehaviour
{
    public float distance = 10f;
    public float height = 5f;
    public float heightDamping = 2f;
    public float rotationDamping = 3f;
    public Transform target;
    public float xDistanceWhileDriving = 1.2f;
    public float yRotationWhileDriving = 11f;

    private void LateUpdate()
    {
        if (!target)
        {
            return;
        }
        float wantedHeight = target.position.y + height;
        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;
        // Damping times deltaTime is the fraction moved per frame: 3 × 0.02 s closes 6% of the
        // remaining angle.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, yRotationWhileDriving, rotationDamping * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
        Quaternion currentRotation = Quaternion.Euler(0f, currentRotationAngle, 0f);
        transform.position = target.position;
        transform.position -= (currentRotation * Vector3.forward) * distance;
        transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
        transform.LookAt(target);
        // Applied after LookAt, so the sideways shift does not re-aim the camera.
        transform.position += Vector3.right * xDistanceWhileDriving;
    }
}
