/*
 * Parents this object to the game camera at its local origin, then each frame sets its circle
 * collider's radius to the camera's view width.
 */
using UnityEngine;

[RequireComponent(typeof(ProxyCollider))]
public class FullScreenProxyCollider : MonoBehaviour 
{
	private CircleCollider2D col;

	private void Start () 
	{
        this.col = gameObject.GetComponent<CircleCollider2D>();

        transform.parent = GameCamera.singleton.transform;
        transform.localPosition = Vector3.zero;
        transform.rotation = Quaternion.identity;
	}
	
	private void Update()
    {
		if (col)
        {
			col.radius = GameCamera.singleton.viewWidth;
        }
	}
}
