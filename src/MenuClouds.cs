/*
 * Tints the cloud material once at start, then scrolls its texture vertically by speed units per
 * second.
 */
using UnityEngine;

public class MenuClouds : MonoBehaviour
{
    public float speed = 1f;
    public Color cloudColor;

    Renderer myRenderer;
    float offsetY;

    private void Start()
    {
        myRenderer = GetComponent<Renderer>();
        myRenderer.material.SetColor("_Color", cloudColor);
    }


    // Update is called once per frame
    void Update()
    {
        offsetY -= Time.deltaTime * speed;
        myRenderer.material.SetTextureOffset("_MainTex", new Vector2(0, offsetY));
    }
}
