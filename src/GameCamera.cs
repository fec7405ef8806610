using UnityEngine;

/// <summary>
/// The level's camera. It follows one or two targets sideways and keeps its view inside the level
/// bounds. One per level scene; it must wake before the scripts that read it in their Awake.
/// </summary>
[RequireComponent (typeof (Camera))]
public class GameCamera : MonoBehaviour
{
	public static GameCamera singleton;

	private Transform followOne;
	private Transform followTwo;

	/// <summary>
	/// Where the followed targets are (their midpoint); it stays put while nothing is followed.
	/// </summary>
	public Vector2 baseTargetPosition;

	public Vector2 cameraCenter
	{
		get { return transform.position; }
	}

	/// <summary>
	/// Distance from the centre of the view to its left or right edge.
	/// </summary>
	public float viewWidth
	{
		get { return camera.orthographicSize * camera.aspect; }
	}

	/// <summary>
	/// The viewport that shows the screen at an aspect between the two, with bars at the sides of a
	/// wider screen or above and below a narrower one.
	/// </summary>
	public static Rect CalculateScreenRect(float minAspect, float maxAspect)
	{
		float aspect = (float)Screen.width / Screen.height;
		if (aspect > maxAspect)
		{
			float width = maxAspect / aspect;
			return new Rect((1f - width) / 2f, 0f, width, 1f);
		}
		if (aspect < minAspect)
		{
			float height = aspect / minAspect;
			return new Rect(0f, (1f - height) / 2f, 1f, height);
		}
		return new Rect(0f, 0f, 1f, 1f);
	}

	void Awake()
	{
		singleton = this;
		baseTargetPosition = transform.position;
	}

	void Start()
	{
		SetFollowTarget(PlayerSpawner.playerOne.transform, PlayerSpawner.playerTwo ? PlayerSpawner.playerTwo.transform : null);
	}

	/// <summary>
	/// Follows the target, or the midpoint of two; null stops following.
	/// </summary>
	public void SetFollowTarget(Transform target, Transform secondTarget = null)
	{
		followOne = target;
		followTwo = secondTarget;
	}

	void LateUpdate()
	{
		if (followOne)
		{
			baseTargetPosition = followTwo ? (Vector2)((followOne.position + followTwo.position) * 0.5f) : (Vector2)followOne.position;
		}

		LevelInfo.LevelBounds bounds = LevelInfo.singleton.levelBounds;
		Vector3 position = transform.position;
		position.x = Mathf.Clamp(baseTargetPosition.x, bounds.leftBounds + viewWidth, bounds.rightBounds - viewWidth);
		transform.position = position;
	}
}
