/*
 * Shows one sprite, loaded from Resources at spritePath, in a view the player can pan and zoom. A
 * caller sets spritePath and then opens the window. OnOpen loads the sprite, resets zoom and
 * position, and records which menu to return to. OnUpdate turns directional buttons or the left
 * stick into panning of artSpriteObject, and jump/henshin buttons or the right stick into zooming
 * of the ArtTransform child. Cancel closes the viewer and reopens the recorded menu. OnClose
 * unloads the sprite.
 */
using UnityEngine;

/// <summary>
/// Art viewer window.
/// </summary>
public class ArtViewerWindow : UIWindow {
	/// <summary>
	/// Scaled by Time.deltaTime and by the sprite object's x scale, so panning is per second and
	/// grows with that scale.
	/// </summary>
	public float mScrollSpeed = 0.1f;
	public float mZoomSpeed = 0.1f;
	
	public string spritePath = string.Empty;
	
	private MainMenu mainGameUI;
	public GameObject artSpriteObject;
	private Transform artTransform;
	private SpriteRenderer artSpriteRenderer;
	private float artMoveX;
	private float artMoveY;
	
	public Sprite artSprite = null;
	
	/// <summary>
	/// The target menu.
	/// </summary>
	private string targetMenu;


	/// <summary>
	/// Starts true on every open, so a key still held from the press that opened the viewer is not
	/// read as pan, zoom or cancel.
	/// </summary>
	private bool waitForKeyRelease = true;
	
	protected override void OnAwake () {
		base.OnAwake();
		artTransform = transform.FindChild("ArtTransform");
		artSpriteRenderer = artSpriteObject.GetComponent<SpriteRenderer>();
	}
	
	public override void OnOpen () {
		// The window name recorded here is the one Cancel reopens.
		targetMenu = GameUI.activeGameUI.targetWindow;
		base.OnOpen();
		waitForKeyRelease = true;
		base.OnOpen();
		mainGameUI = GameUI.activeGameUI as MainMenu;
		
		// Resources.Load returns null when nothing is found at the path, and the renderer then
		// shows no sprite.
		artSprite = Resources.Load<Sprite>(spritePath);
		SetGraphicTexture(artSprite);
		// Each open resets zoom to 0.569 on every axis, which lies inside the 0.25 to 4 range that
		// OnUpdate clamps to.
		artTransform.localScale = Vector3.one * 0.569f;
		artSpriteObject.transform.localPosition = Vector3.zero;
	}

	
	public void SetGraphicTexture(Sprite spr) {
		artSpriteRenderer.sprite = spr;
	}
	
	protected override void OnUpdate ()
	{
		base.OnUpdate ();
		// All input is ignored until a frame in which no key is held at all.
		if(waitForKeyRelease) {
			if(Input.anyKey) {
				return;
			} else {
				waitForKeyRelease = false;
			}
		}
		
		float newMoveX = 0.0f;
		float newMoveY = 0.0f;
		float newZoom = 0.0f;
		
		// zoomIn is checked first further down, so a held jump button wins over every zoom-out
		// button, and confirm buttons also zoom out.
		bool zoomIn = cInput.GetButton("Jump1") || cInput.GetButton("Jump2");
		bool zoomOut = cInput.GetButton("Henshin1") || cInput.GetButton("Henshin2");
		
		if(cInput.GetButton("Jump1") || cInput.GetButton("Jump2")) {
			zoomIn = true;
		} else if(cInput.GetButton("Henshin1") || cInput.GetButton("Henshin2")) {
			zoomOut = true;
		} else if(cInput.GetButton("ConfirmA") || cInput.GetButton("ConfirmB")) {
			zoomOut = true;
		} else {
			zoomOut = false;
		}
		
		if(cInput.GetButton("Kick1") || cInput.GetButton("Kick2")) {
			Cancel();
		} else if(cInput.GetButton("BackA") || cInput.GetButton("BackB")) {
			Cancel();
		}
		// Held buttons take priority over the left stick. The stick is negated, so that stick and
		// buttons push the art the same way.
		if(cInput.GetButton("Up1") || cInput.GetButton("Up2")) {
			newMoveY = -1.0f;
		} else if(cInput.GetButton("Down1") || cInput.GetButton("Down2")) {
			newMoveY = 1.0f;
		} else {
			newMoveY = cInput.GetAxis("LS_Vertical1") * -1f;
		}
		
		if(cInput.GetButton("Right1") || cInput.GetButton("Right2")) {
			newMoveX = -1.0f;
		} else if(cInput.GetButton("Left1") || cInput.GetButton("Left2")) {
			newMoveX = 1.0f;
		} else {
			newMoveX = cInput.GetAxis("LS_Horizontal1") * -1f;
		}
		
		// Both axes use the x scale. For example, with mScrollSpeed 0.1, a 0.02 s frame and scale
		// 1, a held button moves the art 0.002 units that frame.
		artMoveX = newMoveX * mScrollSpeed * Time.deltaTime * artSpriteObject.transform.localScale.x;
		artMoveY = newMoveY * mScrollSpeed * Time.deltaTime * artSpriteObject.transform.localScale.x;
		// The limit is 8 (or 4 on y) plus half the world-space half-extent. For example, extents.x
		// of 6 gives maxX = 11, so x stays within -11 to 11.
		float maxX = 8.0f + (artSpriteObject.renderer.bounds.extents.x / 2.0f);
		float maxY = 4.0f + (artSpriteObject.transform.renderer.bounds.extents.y / 2.0f);
		artSpriteObject.transform.localPosition = new Vector3(Mathf.Clamp(artSpriteObject.transform.localPosition.x + artMoveX, -maxX, maxX), Mathf.Clamp(artSpriteObject.transform.localPosition.y + artMoveY, -maxY, maxY));
		
		// Held buttons step zoom by mZoomSpeed * deltaTime, for example 0.1 * 0.02 = 0.002 per
		// frame. Without them, the right stick's vertical axis scales the same step.
		if(zoomIn) {
			newZoom = mZoomSpeed * Time.deltaTime;
		} else if(zoomOut) {
			newZoom = -mZoomSpeed * Time.deltaTime;
		} else {
			newZoom = mZoomSpeed * Time.deltaTime * cInput.GetAxis("RS_Vertical1");
		}
		
		// Both axes get the same delta and the same clamp, so a uniform scale stays uniform.
		float zoomX = Mathf.Clamp(artTransform.localScale.x + newZoom, 0.25f, 4f);
		float zoomY = Mathf.Clamp(artTransform.localScale.y + newZoom, 0.25f, 4f);
		
		artTransform.localScale = new Vector3(zoomX, zoomY);
	}
	
	public override void OnClose () {
		// Only a sprite that was actually loaded is unloaded.
		if(artSprite != null) {
			Resources.UnloadAsset(artSprite);
		}
		base.OnClose();
	}
	
	/// <summary>
	/// UI takes over when cancel is pressed.
	/// </summary>
	public override void Cancel () {
		// Does nothing once the window is closed, so later presses cannot reopen the menu again.
		if(!CheckOpen()) {
			return;
		}
		CloseWindow();
		// activeWindow is set before OpenWindow so that the returning menu takes input.
		mainGameUI.activeWindow = mainGameUI.GetWindow(targetMenu);
		mainGameUI.OpenWindow(targetMenu);
	}
}
