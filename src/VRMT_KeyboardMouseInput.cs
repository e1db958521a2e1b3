/*
 * Space switches between cursor mode and mouse look, toggling palette visibility as well, and F
 * toggles walking and flying. In cursor mode a left click presses the GUI button under the mouse.
 * Otherwise, holding the right button turns look off and moves the crosshair, and releasing it
 * recentres the crosshair. The left button drives the floating interface's selected tool, aimed
 * from the camera toward the crosshair. Start must run before the static properties are read,
 * since it stores the camera and crosshair they use.
 */
using UnityEngine;

public class VRMT_KeyboardMouseInput : VRMT_HardwareInput {

	[SerializeField]
	private Transform interfaceAnchor;
	[SerializeField] 
	private Transform crosshair;

	private VRMT_Interface _interface;

	private static VRMT_MouseComponents mouseComponents;

	private static Transform cameraTransform;
	/// <summary>
	/// Ray normalizes its direction, so this is a unit ray toward the crosshair.
	/// </summary>
	public static Ray CrosshairRay { get { return new Ray(cameraTransform.position, Crosshair.position - cameraTransform.position); } }
	public static Vector3 CameraPosition { get { return cameraTransform.position;  } }
	/// <summary>
	/// Unlike CrosshairRay, not normalized: its length is the camera-to-crosshair distance.
	/// </summary>
	public static Vector3 Forward { get { return Crosshair.position - cameraTransform.position; } } // This should be in world space
	private static Transform Crosshair;

	private float rotationY;

	[SerializeField]
	private Vector2 crosshairMoveSensitivity = new Vector2(1f / 6, 1f / 6);

	void Start() {
		this._interface = VRMT_FloatingInterface.me;

		VRMT_KeyboardMouseInput.mouseComponents = new VRMT_MouseComponents () {
			_interface = this._interface
		};

		// Uses whichever camera is tagged main when Start runs.
		VRMT_KeyboardMouseInput.cameraTransform = Camera.main.transform;
        VRMT_KeyboardMouseInput.Crosshair = this.crosshair;
        
        VRMT_FloatingInterface.AnchorTo(this.interfaceAnchor);
	}

	void Update() {
		HandleKeyboardAndMouseInput ();
	}

	private void HandleKeyboardAndMouseInput() {
		if (Input.GetKeyDown (KeyCode.Space)) {
			VRMT_GameController.ToggleMouse();
			// Read after ToggleMouse, so mouse look is on exactly when the cursor is hidden at
			// that point.
			VRMT_Player.SetMouseLookEnabled (! Screen.showCursor);
            VRMT_UIPalette.ToggleAllPalettesHidden();
        }

		if (Input.GetKeyDown ("f")) {
			VRMT_Player.ToggleWalkAndFly ();
		}

		if (Screen.showCursor) { // do HUD stuff
			if (Input.GetMouseButtonDown (0)) {
				// Unbounded distance, but only colliders on the GUI layer mask are hit.
				if (Physics.Raycast(Camera.main.ScreenPointToRay (Input.mousePosition), out hit, Mathf.Infinity, (int)VRMT_Layers.vrGUIMask)) {
					VRMT_ButtonElement be = hit.collider.GetComponent<VRMT_ButtonElement>();
					if (be) {
						VRMT_ButtonHandler.HandleButton(be, State.On);
					}
				}
			}
		} else { // do mouselook/crosshair interaction stuff

			// Look is turned off for the drag so mouse motion moves the crosshair instead of the
			// view.
			if (Input.GetMouseButtonDown(1)) {
				VRMT_Player.SetMouseLookEnabled(false);
			} else if (Input.GetMouseButton(1)) {
				// The mouse axes are already this frame's movement, so the crosshair moves the same on any frame rate.
				crosshair.localPosition += Vector3.up * Input.GetAxis ("Mouse Y") * crosshairMoveSensitivity.y
					+ Vector3.right * Input.GetAxis ("Mouse X") * crosshairMoveSensitivity.x;
			} else if (Input.GetMouseButtonUp(1)) {
				VRMT_Player.SetMouseLookEnabled(true);
				// Recentres x and y while keeping the crosshair's depth in front of the camera.
				crosshair.localPosition = new Vector3(0, 0, crosshair.localPosition.z);
			}

			if (Input.GetMouseButtonDown(0)) {
				this._interface.SelectedTool.DoToolDown_Mouse (mouseComponents);
			} else if (Input.GetMouseButton(0)) {
				this._interface.SelectedTool.DoTool_Mouse (mouseComponents);
			} else if (Input.GetMouseButtonUp(0)) {
				this._interface.SelectedTool.DoToolUp ();
			} else {
				// Only this idle branch checks that an interface is set.
				if (!this._interface)
					return;
				this._interface.SelectedTool.DoToolDisplay_Mouse(mouseComponents);
			}
		}
	}
}
