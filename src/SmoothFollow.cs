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
        float yRotationWhileDriving = this.yRotationWhileDriving;
        float wantedHeight = target.position.y + this.height;
        float eulerAngles = base.transform.eulerAngles.y;
        float y = base.transform.position.y;
        // Yaw eases toward fixed yRotationWhileDriving, not the target's heading.
        eulerAngles = Mathf.LerpAngle(eulerAngles, yRotationWhileDriving, this.rotationDamping * Time.deltaTime);
        // With heightDamping 2 at 0.02 s per frame, height closes 4% of the gap each frame.
        y = Mathf.Lerp(y, wantedHeight, this.heightDamping * Time.deltaTime);
        Quaternion quaternion = Quaternion.Euler(0f, eulerAngles, 0f);
        base.transform.position = target.position;
        base.transform.position -= (quaternion * Vector3.forward) * distance;
        base.transform.position = new Vector3(base.transform.position.x, y, base.transform.position.z);
        // Aiming comes before the world-x shift below, so the target ends up off-centre.
        base.transform.LookAt(target);
        base.transform.position += Vector3.right * xDistanceWhileDriving;
    }
}
