/*
 * Drags the hovered entity while the tool is held. A press records the starting hand position,
 * object pose and scale. Each later call builds a target position from the chosen move style,
 * snaps it and applies the prop's axis limits, then optionally rotates and scales the object.
 * Setup resets the tool to hand raycasting with no rotation or scaling. Wall spans slide only
 * along their own right axis, and release rebuilds the spans around a moved one. Mouse input turns
 * off mouse look during a rotating or scaling drag and turns it back on at release.
 */
using UnityEngine;

public class VRMT_MoveTool : VRMT_Tool {

    public enum MoveStyle {
        None,
        [VRMT_LeapInterface(LeapToolSettingInterface.Joystick3D)]
        RelativeHandMotion,
        RaycastFromHand,
        RaycastFromHMD
    }
    /// <summary>
    /// Setup replaces this default with RaycastFromHand.
    /// </summary>
    [System.NonSerialized] public MoveStyle moveStyle = MoveStyle.RaycastFromHMD;

    public enum RotationStyle {
        None,
        Yaw,
        Full
    }
    [System.NonSerialized] public RotationStyle rotationStyle = RotationStyle.Yaw;

    [System.NonSerialized] public bool doScale = true;

    /// <summary>
    /// Used to keep axis-limited props at least this far from the player on their starting side.
    /// </summary>
    [SerializeField] float minWallToPlayerDistance = 1;

    [Header("Speeds"), SerializeField] float relativeMoveSpeed = 0.25f;
    [SerializeField] float yawRotateSpeed = 0.5f, fullRotateSpeed = 0.1f;
    [SerializeField] float mouseRotationSpeed = 1;

    Vector3 startingHandPosition, startingObjectPosition;
    Quaternion startingHandRotation, startingObjectRotation;
    Vector3 startingObjectScale;

    RaycastHit hit;
    AudioSource scaleSound;

    /// <summary>
    /// Ensures the floating-interface default is forced only on the first selection from it.
    /// </summary>
    bool hasSelectedOnFloatingInterface = false;
    
    public override void Setup() {
        moveStyle = VRMT_MoveTool.MoveStyle.RaycastFromHand;
        rotationStyle = RotationStyle.None;
        doScale = false;

        hasSelectedOnFloatingInterface = false;
        base.Setup();
    }

    public override void OnSelected(VRMT_Interface _interface = null) {
        base.OnSelected(_interface);

        // The first time the tool is picked from the floating interface, hand raycasting is
        // forced, and the first UI element is refreshed and made the exclusive setting.
        if (_interface && VRMT_FloatingInterface.me && _interface == VRMT_FloatingInterface.me && !hasSelectedOnFloatingInterface) {
            moveStyle = MoveStyle.RaycastFromHand;
            fieldUiElementPairsPerInterface[VRMT_FloatingInterface.me][0].UpdateElementDisplayToFieldValue(this);
            SetExclusiveSetting(fieldUiElementPairsPerInterface[VRMT_FloatingInterface.me][0].field);
            hasSelectedOnFloatingInterface = true;
        }
    }

    void DoToolDown_Core(VRMT_InputComponents components) {
        scaleSound = VRMT_AudioController.me.movetoolScaleLoop;

        // With nothing hovered, selectedTrans becomes null and every later DoTool_Core call
        // returns at once.
        if (lastHoveredTrans) {
            selectedTrans = lastHoveredTrans;
            startingHandPosition = components.Position;
            startingObjectPosition = selectedTrans.position;

            if (moveStyle != MoveStyle.None) { 
                AudioSource.PlayClipAtPoint(VRMT_AudioController.movetoolMoveStartClip, lastHoveredTrans.position, VRMT_AudioController.movetoolMoveStartVolume);

                VRMT_PropSettings propSettings = selectedTrans.GetComponent<VRMT_PropSettings>();
                if (propSettings) {
                    // Records which side of the player the prop starts on along its limited axis.
                    // X is checked first, so only one axis is tracked.
                    if (propSettings.constrainXMovement) {
                        entityXBeyondPlayer = selectedTrans.position.x > VRMT_Player.playerTransform.position.x;
                    } else if (propSettings.constrainZMovement) {
                        entityZBeyondPlayer = selectedTrans.position.z > VRMT_Player.playerTransform.position.z;
                    }
                }
            }

            if (rotationStyle != RotationStyle.None) {
                startingHandRotation = components.Rotation;
                startingObjectRotation = selectedTrans.rotation;
            }

            if (doScale) {
                startingObjectScale = selectedTrans.localScale;
                scaleSound.Play();
                scaleSound.transform.position = selectedTrans.position;
            }
        } else {
            selectedTrans = null;
        }

        // Without VR there is no head ray to follow, so HMD raycasting falls back to relative hand
        // motion. The field keeps the new value.
        if (!VRMT_GameController.VrActive && moveStyle == MoveStyle.RaycastFromHMD) {
            moveStyle = MoveStyle.RelativeHandMotion;
        }

        // Makes the first drag call record firstAttemptedPos, which span sliding measures from.
        firstDoTool = true;

        mouseLookDisabledForTool = false;
        if (components is VRMT_MouseComponents && (rotationStyle != RotationStyle.None || doScale)) {
            mouseLookDisabledForTool = true;
            UnityEngine.Screen.lockCursor = false;
            VRMT_Player.SetMouseLookEnabled(false);
        }
    }
    
    public override void DoToolDown_Wand(VRMT_WandComponents wandComponents) {
        base.DoToolDown_Wand(wandComponents);
        DoToolDown_Core(wandComponents);
    }

    public override void DoToolDown_Optical(VRMT_LeapComponents leapComponents) {
        base.DoToolDown_Optical(leapComponents);
        DoToolDown_Core(leapComponents);
    }

    public override void DoToolDown_Mouse(VRMT_MouseComponents mouseComponents) {
        base.DoToolDown_Mouse(mouseComponents);
        DoToolDown_Core(mouseComponents);

        // Rotation by mouse is measured from this position.
        startingMousePos = Input.mousePosition;
    }

    public override void DoToolDown_Gamepad(VRMT_GamepadComponents gamepadComponents) {
        base.DoToolDown_Gamepad(gamepadComponents);
        DoToolDown_Core(gamepadComponents);
    }
    
    bool entityXBeyondPlayer;
    bool entityZBeyondPlayer;
    bool firstDoTool;
    Vector3 firstAttemptedPos;
    Vector3 startingMousePos;
    bool mouseLookDisabledForTool;
    protected override void DoTool_Core(VRMT_InputComponents components) {
        if (!selectedTrans) { return; }
        VRMT_PropSettings propSettings = selectedTrans.GetComponent<VRMT_PropSettings>();

        // If a ray misses or the hit surface fails the prop's constraints, the object keeps its
        // current position.
        Vector3 attemptedPos = selectedTrans.position;
        switch (moveStyle) {
            case MoveStyle.RelativeHandMotion:
                // The hand's offset from its press position is added to the current position on
                // every call, so movement keeps going while the hand is held away. An offset of
                // 0.4 at speed 0.25 moves the object 0.1 per call.
                attemptedPos = selectedTrans.position + (components.Position - startingHandPosition) * relativeMoveSpeed;
                break;

            case MoveStyle.RaycastFromHand:
                if (Physics.Raycast(components.Position, components.Forward, out hit, Mathf.Infinity, VRMT_Layers.TerrainMask)) {
                    if (!VRMT_PropConstraintTag.ConstraintsMet(propSettings, hit.collider.gameObject)) { break; }
                    attemptedPos = hit.point;
                }
                break;

            case MoveStyle.RaycastFromHMD:
                if (Physics.Raycast(VRMT_HMDInput.trans.position, VRMT_HMDInput.trans.forward, out hit, Mathf.Infinity, VRMT_Layers.TerrainMask)) {
                    if (!VRMT_PropConstraintTag.ConstraintsMet(propSettings, hit.collider.gameObject)) { break; }
                    attemptedPos = hit.point;
                }
                break;
        }
        // Snapping happens before the axis limits, so the limits have the final say.
        attemptedPos = VRMT_Snapping.GetSnappedPosition(attemptedPos);

        if (firstDoTool) {
            firstDoTool = false;
            firstAttemptedPos = attemptedPos;
        }
        
        // A prop with limited axes stays within its limits, and on the side of the player it started
        // on, at least minWallToPlayerDistance away.
        if (propSettings && propSettings.AnyAxisConstrained) {
            attemptedPos = propSettings.GetConstrainedPosition(selectedTrans.position, attemptedPos);
            Vector3 player = VRMT_Player.playerTransform.position;
            if (propSettings.constrainXMovement) {
                // With the player at x = 0 and a distance of 1, a prop that started beyond the
                // player can never go below x = 1.
                attemptedPos.x = entityXBeyondPlayer ? Mathf.Max(attemptedPos.x, player.x + minWallToPlayerDistance) : Mathf.Min(attemptedPos.x, player.x - minWallToPlayerDistance);
            } else if (propSettings.constrainZMovement) {
                attemptedPos.z = entityZBeyondPlayer ? Mathf.Max(attemptedPos.z, player.z + minWallToPlayerDistance) : Mathf.Min(attemptedPos.z, player.z - minWallToPlayerDistance);
            }
        }

        if (selectedTrans.GetComponent<VRMT_Span>()) {
            // A span moves from its starting position by only the part of the displacement since
            // the first frame that lies along its right axis. With right = (1,0,0), a displacement
            // of (0.5,0,2) moves it 0.5 in x.
            selectedTrans.position = startingObjectPosition + Vector3.Project(attemptedPos - firstAttemptedPos, selectedTrans.right);
        } else {
            selectedTrans.position = attemptedPos;
        }

        // Gamepad input has no rotation branch.
        if (rotationStyle != RotationStyle.None && (!propSettings || (propSettings && !propSettings.noRotating))) {
            if (components is VRMT_WandComponents) { DoTool_Rotate_Wand((VRMT_WandComponents)components); }
            else if (components is VRMT_LeapComponents) { DoTool_Rotate_Optical((VRMT_LeapComponents)components); }
            else if (components is VRMT_MouseComponents) { DoTool_Rotate_Mouse((VRMT_MouseComponents)components); }
        }

        if (doScale) {
            if (!propSettings || (propSettings && !propSettings.noScaling)) {
                // Scale follows how far the hand has risen since the press. Raising it 0.3 gives
                // 1.3×, and lowering it a full unit gives zero scale. The loop's pitch follows the
                // same factor.
                float scale = 1 + components.Position.y - startingHandPosition.y;
                selectedTrans.localScale = startingObjectScale * scale;
                scaleSound.pitch = scale;
            }
        }

        // Listeners are refreshed after every move so that dependent constraints follow the
        // object.
        VRMT_ConstraintListener[] constraints = selectedTrans.GetComponents<VRMT_ConstraintListener>();
        foreach (VRMT_ConstraintListener listeners in constraints)
            listeners.UpdateConstraint();
    }

    Vector3 playerPos;
    Vector3 playerToStart;
    Vector3 playerToEnd;
    void DoTool_Rotate_Wand(VRMT_InputComponents components) {
        switch (rotationStyle) {
            case RotationStyle.Full:
                // The hand's rotation change since the press is applied on top of the object's
                // starting rotation.
                selectedTrans.rotation = components.Rotation * Quaternion.Inverse(startingHandRotation) * startingObjectRotation;
                break;
            case RotationStyle.Yaw: 
                // Keeps only the yaw of that result, which levels the object.
                selectedTrans.rotation = Quaternion.Euler(0, (components.Rotation * Quaternion.Inverse(startingHandRotation) * startingObjectRotation).eulerAngles.y, 0);
                break;
        }
    }

    void DoTool_Rotate_Optical(VRMT_InputComponents components) {
        switch (rotationStyle) {
            case RotationStyle.Full:
                playerPos = VRMT_Player.playerTransform.position;
                playerToStart = startingHandPosition - playerPos;
                playerToEnd = components.Position - playerPos;
                // The cross product of the normalized player-to-start and player-to-hand
                // directions gives the sines of the swing angles. Asin turns them into radians,
                // and 57.29578 converts those to degrees. The result is added on every call, so
                // the object keeps turning while the hand stays off its start.
                Vector3 cross = Vector3.Cross(playerToEnd.normalized, playerToStart.normalized);
                selectedTrans.rotation *= Quaternion.Euler(new Vector3(Mathf.Asin(cross.x) * 57.29578f, Mathf.Asin(cross.y) * 57.29578f, 0) * fullRotateSpeed);
                break;

            case RotationStyle.Yaw:
                playerPos = VRMT_Player.playerTransform.position;
                playerToStart = startingHandPosition - playerPos;
                playerToEnd = components.Position - playerPos;
                selectedTrans.rotation *= Quaternion.Euler((Vector3.up * (Mathf.Asin(Vector3.Cross(playerToEnd.normalized, playerToStart.normalized).y)) * 57.29578f) * yawRotateSpeed);
                break;
        }
    }
    
    void DoTool_Rotate_Mouse(VRMT_InputComponents components) {
        // The horizontal pixel offset from the press is applied every frame, scaled by deltaTime,
        // so the turning speed grows with how far the mouse has moved.
        selectedTrans.rotation *= Quaternion.Euler(Vector3.up * (Input.mousePosition - startingMousePos).x * Time.deltaTime * mouseRotationSpeed);
    }

    public override void DoToolUp() {
        // Rebuilds the moved span and its neighbours so that they join its new position. The next
        // span is rebuilt only when it has a point after it.
        if (selectedTrans) {
            VRMT_Span span = selectedTrans.GetComponent<VRMT_Span>();
            
            if (span) {
                span.startEntity.UpdateSpan(false);
                if (span.startEntity.prev) { span.startEntity.prev.UpdateSpan(false); }
                if (span.startEntity.next.next) { span.startEntity.next.UpdateSpan(false); }
            }
        }
        base.DoToolUp();

        if (moveStyle != MoveStyle.None && lastHoveredTrans) {
            AudioSource.PlayClipAtPoint(VRMT_AudioController.movetoolMoveFinishClip, lastHoveredTrans.position, VRMT_AudioController.movetoolMoveFinishVolume);
        }

        if (doScale && scaleSound) {
            scaleSound.Stop();
        }

        // Restores cursor lock and mouse look only if the press turned them off.
        if (mouseLookDisabledForTool) {
            UnityEngine.Screen.lockCursor = true;
            VRMT_Player.SetMouseLookEnabled(true);
        }
    }
}
