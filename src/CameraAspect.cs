/*
 * Sets the camera viewport from GameCamera.CalculateScreenRect, passing 16:9 for both arguments.
 */
using UnityEngine;

[RequireComponent (typeof (Camera))]
public class CameraAspect : MonoBehaviour
{
	void Awake()
	{
		camera.rect = GameCamera.CalculateScreenRect(16f / 9f, 16f / 9f);
	}
}
