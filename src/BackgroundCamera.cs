/*
 * Sizes the background camera and works out the horizontal range its position can span for
 * parallax. Awake letterboxes the viewport to a 2.3 aspect and shrinks the level bounds by the
 * extra width this camera sees compared with the game camera. movePercent then maps the current x
 * into 0 to 1 over that range.
 */
using UnityEngine;

public class BackgroundCamera : MonoBehaviour
{
	public float fixedHeight = 4.5f;

	public bool matchPosition = true;

	private Transform thisTransform;
	
	#region Properties
	public float halfViewWidth
	{
		get
		{
			return camera.aspect * camera.orthographicSize;
		}
	}
	
	private float _leftBounds;
	public float leftBounds
	{
		private set
		{
			_leftBounds = value;
		}
		get
		{
			return _leftBounds;
		}
	}
	
	private float _rightBounds;
	public float rightBounds
	{
		private set
		{
			_rightBounds = value;
		}
		get
		{
			return _rightBounds;
		}
	}
	
	public float movePercent
	{
		get
		{
			// Equal bounds leave no room to move, and returning 0 avoids dividing by zero.
			if (leftBounds == rightBounds)
			{
				return 0f;
			}
			
			// With bounds 0 and 10 and x at 4, this gives 1 - 6/10 = 0.4.
			return (1f - ((rightBounds - thisTransform.position.x) / (rightBounds - leftBounds)));
		}
	}
	
	public float extendedScreenWidth
	{
		get
		{
			return halfViewWidth - GameCamera.singleton.viewWidth;
		}
	}
	#endregion
	
	#region Global
	public static BackgroundCamera singleton;
	
	public Rect GetScreenRect()
	{
		Vector2 screenPosition = (Vector2)camera.ViewportToWorldPoint(Vector2.zero);
		float screenWidth = halfViewWidth * 2f;
		float screenHeight = camera.orthographicSize * 2f;
		
		return new Rect(screenPosition.x, screenPosition.y, screenWidth, screenHeight);
	}
	#endregion
	
	void Awake()
	{
		thisTransform = transform;
		
		singleton = this;
		
		if (camera.aspect != 2.3f)
		{
			// The viewport keeps the full width and takes a centred band of the height; at 1920 by
			// 1080 the height is about 835 pixels, the ratio about 0.77, and the band starts about
			// 0.11 up.
			float height = Screen.width / 2.3f;
			float ratio = height / Screen.height;
			
			camera.rect = new Rect(0f, ((1f - ratio) / 2f), 1f, ratio);
		}
		
		float bgLeftBounds = LevelInfo.singleton.levelBounds.leftBounds;
		float bgRightBounds = LevelInfo.singleton.levelBounds.rightBounds;
		leftBounds = bgLeftBounds + extendedScreenWidth;
		rightBounds = bgRightBounds - extendedScreenWidth;
		// When the shrunk range crosses over, both bounds collapse to the middle of the level.
		if (leftBounds > rightBounds)
		{
			float mid = (bgLeftBounds + bgRightBounds) / 2f;
			rightBounds = mid;
			leftBounds = mid;
		}
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
	}
}
