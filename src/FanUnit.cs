/*
 * Spins the blade object about its local z axis at fanSpeed degrees per second.
 */
using UnityEngine;

public class FanUnit : MonoBehaviour
{
    public GameObject fanBlades;
    public float fanSpeed = 100f;

    private void Update()
    {
        fanBlades.transform.Rotate(new Vector3(0f, 0f, 1f),Time.deltaTime * fanSpeed);
    }

}
