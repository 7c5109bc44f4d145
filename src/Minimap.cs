/*
 * Zoom buttons for the minimap camera, which is found by tag at Start; each click changes its
 * orthographic size by one unit.
 */
using SolbeTro;
using UnityEngine;

/// <summary>
/// 小地图控制
/// </summary>
public class Minimap : MonoBehaviour
{

    //小地图的摄像机
    Camera minimapCamera;

    void Start()
    {
        // An object tagged Minimap with a Camera component must exist when Start runs.
        minimapCamera = GameObject.FindGameObjectWithTag("Minimap").GetComponent<Camera>();
    }

    /// <summary>
    /// +
    /// </summary>
    public void OnZoomInClick()
    {
        //将小地图的Camera的正交视图大小减1
        minimapCamera.orthographicSize--;
    }

    /// <summary>
    /// -
    /// </summary>
    public void OnZoomOutClick()
    {
        //将小地图的Camera的正交视图大小加1
        minimapCamera.orthographicSize++;
    }

}
