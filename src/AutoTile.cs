/*
 * Repeats the main texture `tiling` times horizontally and once vertically, at start.
 */
using UnityEngine;

public class AutoTile : MonoBehaviour
{

    public float tiling;

    void Start()
    {
        GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(tiling, 1f));
    }
}
