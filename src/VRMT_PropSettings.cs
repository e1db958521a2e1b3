/*
 * Holds each prop's editing rules for the move tool: the surfaces it may rest on, which axes may
 * move and between which marker transforms, and whether it may be rotated or scaled.
 */
using UnityEngine;

public class VRMT_PropSettings : MonoBehaviour {

    public GameObject propPaletteIcon;

    public string[] surfaceConstraints;

    public bool constrainXMovement;
    public Transform minXPos;
    public Transform maxXPos;

    public bool constrainYMovement;
    public Transform minYPos;
    public Transform maxYPos;

    public bool constrainZMovement;
    public Transform minZPos;
    public Transform maxZPos;

    public bool noRotating;
    public bool noScaling;

    public bool AnyAxisConstrained {
        get {
            return constrainXMovement || constrainYMovement || constrainZMovement;
        }
    }

    /// <summary>
    /// Each limited axis takes the attempted value clamped to its markers, and each free axis keeps
    /// the current value. With X limited, a max marker at 5 and an attempted x of 7, x becomes 5
    /// while y and z stay put.
    /// </summary>
    public Vector3 GetConstrainedPosition(Vector3 currentPosition, Vector3 attemptedPosition) {
        float x = attemptedPosition.x;
        
        if (constrainXMovement) {
            // A missing marker leaves that side of the axis open. The max bound is checked before
            // the min bound.
            if (maxXPos && x > maxXPos.position.x) {
                x = maxXPos.position.x;
            } else if (minXPos && x < minXPos.position.x) {
                x = minXPos.position.x;
            }
        } else {
            x = currentPosition.x;
        }

        float y = attemptedPosition.y;
        
        if (constrainYMovement) {
            if (maxYPos && y > maxYPos.position.y) {
                y = maxYPos.position.y;
            } else if (minYPos && y < minYPos.position.y) {
                y = minYPos.position.y;
            }
        } else {
            y = currentPosition.y;
        }

        float z = attemptedPosition.z;
        
        if (constrainZMovement) {
            if (maxZPos && z > maxZPos.position.z) {
                z = maxZPos.position.z;
            } else if (minZPos && z < minZPos.position.z) {
                z = minZPos.position.z;
            }
        } else {
            z = currentPosition.z;
        }

        return new Vector3(x, y, z);
    }
}
