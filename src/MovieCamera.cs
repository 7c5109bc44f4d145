/*
 * Moves the camera along its local forward axis each frame until its world Z position is no longer
 * below endZ.
 */
using UnityEngine;

public class MovieCamera : MonoBehaviour {

	/// <summary>
	/// Scaled by Time.deltaTime below, so this is units per second whatever the frame rate.
	/// </summary>
	public float speed = 10f; //设置相机的移动速度为10

	float endZ = -20f; //设置相机移动终点的Z坐标为-20
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		//如果相机还没到终点
		if(transform.position.z < endZ) 
			//将相机位置沿着Z轴正方向平移，平移速度为speed（每秒）
			transform.Translate(Vector3.forward * speed * Time.deltaTime);

	}
}
