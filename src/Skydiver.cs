/*
 * Controls one diver. Each physics step it eases toward its assigned target's position and
 * rotation and wobbles its graphics child with Perlin noise, until Impact hands it over to
 * physics. InPosition tells the scoring code whether the diver has arrived.
 */
using UnityEngine;

public class Skydiver : MonoBehaviour
{
    public float moveTime = 1f;

    Transform targetTransform;
    [HideInInspector]
    public SkydiverManager skydiverManager;

    /// <summary>
    /// Velocities that SmoothDamp carries from step to step; they must persist between calls.
    /// </summary>
    Vector3 posVel;
    Vector3 rotVel;

    bool isHit;
    float noiseScale = 20f;
    float noiseSeed;

    public Transform TargetTransform { set { targetTransform = value; } }

    void Start()
    {
        // Each diver gets a damping time between moveTime and twice that, so the group doesn't
        // arrive in lockstep.
        moveTime = Random.Range(moveTime, moveTime * 2);
        noiseSeed = Random.Range(0f, 1f);
        print(noiseSeed);
    }

    void FixedUpdate()
    {
        if (!isHit)
        {
            if (targetTransform != null)
            {
                transform.position = Vector3.SmoothDamp(transform.position, targetTransform.position, ref posVel, moveTime);
                // Each angle eases the short way round, so 350 to 0 turns 10 degrees and not 350.
                Vector3 rotation = transform.rotation.eulerAngles;
                Vector3 targetRotation = targetTransform.rotation.eulerAngles;
                transform.rotation = Quaternion.Euler(new Vector3(Mathf.SmoothDampAngle(rotation.x, targetRotation.x, ref rotVel.x, moveTime),
                    Mathf.SmoothDampAngle(rotation.y, targetRotation.y, ref rotVel.y, moveTime), Mathf.SmoothDampAngle(rotation.z, targetRotation.z, ref rotVel.z, moveTime)));
            }

            GameObject graphicsObject = transform.GetChild(0).gameObject;
            float x = (Mathf.PerlinNoise(noiseSeed + Time.time, 0.01f + noiseSeed) - 0.5f) * noiseScale;
            // Each axis reads its own row of noise, a whole unit apart, so the axes wobble apart.
            float y = (Mathf.PerlinNoise(noiseSeed + Time.time, 1.01f + noiseSeed) - 0.5f) * noiseScale;
            float z = (Mathf.PerlinNoise(noiseSeed + Time.time, 2.01f + noiseSeed) - 0.5f) * noiseScale;
            // The base pose is -90 degrees on x and -180 on y, with the noise adding roughly ±10
            // degrees per axis.
            Vector3 randomRotation = new Vector3(-90 + x, -180 + y, 0 + z);
            graphicsObject.transform.localRotation = Quaternion.Euler(randomRotation);
        }

    }

    public bool InPosition()
    {
        // Expects a target to have been assigned; being within 0.5 units counts as arrived.
        if (Vector3.Distance(transform.position, targetTransform.position) < .5f)
        {
            return true;
        }
        return false;
    }

    public void Impact()
    {
        // A diver already knocked away costs no second life, nor a second impulse.
        if (isHit)
            return;
        isHit = true;
        // Removing the diver costs a life through SkydiverManager; the body then leaves kinematic
        // mode so the impulse takes effect.
        skydiverManager.RemoveSkydiver(this);
        Rigidbody rb = GetComponent<Rigidbody>();
        // Upward force of 20 with up to 5 sideways either way; the same vector also serves as the
        // spin impulse.
        Vector3 flyVector = new Vector3(Random.Range(-5f, 5f), 20f, Random.Range(-5f, 5f));
        rb.isKinematic = false;
        rb.AddForce(flyVector, ForceMode.Impulse);
        rb.AddTorque(flyVector, ForceMode.Impulse);
    }
}
