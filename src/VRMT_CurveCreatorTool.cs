using System.Collections.Generic;
using UnityEngine;

public class VRMT_CurveCreatorTool : VRMT_SpraybeamTool {

    List<Vector3> curvePoints = new List<Vector3>();
    public Material curveMaterial;
    public bool cast = true;
    public float curvePointSize = .05f;
    private bool shouldDo;
    CurveObject editingCurve;

    /// <summary>
    /// While held after a press started a curve, adds a point each time the aim has moved more
    /// than distanceBetweenBlobs from the last one.
    /// </summary>
    public override void DoTool_Wand(VRMT_WandComponents components) {
        if (curvePoints.Count == 0) { return; }

        Vector3? point = GetCurvePointPosition(components);
        if (point.HasValue && (point.Value - curvePoints[curvePoints.Count - 1]).magnitude > distanceBetweenBlobs) {
            AddCurvePoint(point.Value);
        }
    }

    /// <summary>
    /// With cast the point goes where the tool's ray hits, and none is made when it hits nothing;
    /// otherwise it goes at the hand.
    /// </summary>
    Vector3? GetCurvePointPosition(VRMT_WandComponents components) {
        if (!cast) { return components.handTrans.position; }
        if (Physics.Raycast(components.handTrans.position, components.handTrans.forward, out hit, seekDistance, raycastsOn)) {
            return hit.point;
        }
        return null;
    }

    void AddCurvePoint(Vector3 position) {
        curvePoints.Add(position);
        CreateCurvePoint(ref editingCurve, position);
    }

    /// <summary>
    /// Releasing drops the gathered points, so the next press starts a new curve.
    /// </summary>
    public override void DoToolUp() {
        base.DoToolUp();

        curvePoints.Clear();
        lastDragPosition = null;
    }

    /// <summary>
    /// A press starts a new curve with its first point.
    /// </summary>
    public override void DoToolDown_Sixense(VRMT_SixenseHandComponents components) {
        base.DoToolDown_Sixense(components);

        Vector3? point = GetCurvePointPosition(components);
        if (!point.HasValue) { return; }

        editingCurve = new GameObject("Curve").AddComponent<CurveObject>();
        editingCurve.curveMat = curveMaterial;
        AddCurvePoint(point.Value);
    }

    /// <summary>
    /// Appends a control point at the end of the curve.
    /// </summary>
    protected GameObject CreateCurvePoint(ref CurveObject editingCurve, Vector3 position) {
        GameObject newPoint = editingCurve.AddControlPoint(position);
        return InitCurvePoint(ref editingCurve, newPoint, position);
    }

    /// <summary>
    /// Places the point at the index the curve reports for this position; insertPos is not used.
    /// </summary>
    protected GameObject InsertCurvePoint(ref CurveObject editingCurve, Vector3 position, int insertPos = 0) {
        Transform newPoint = editingCurve.InsertControlPoint(editingCurve.GetInsertIndexOnCurve(position)).transform;
        newPoint.transform.position = position;
        newPoint.localScale *= 0.1f;
        return InitCurvePoint(ref editingCurve, newPoint.gameObject, position);
    }

    protected GameObject InitCurvePoint(ref CurveObject editingCurve, GameObject newPoint, Vector3 position) {
        // This overrides the 0.1 scale set during insertion, so every point ends up
        // curvePointSize.
        newPoint.transform.localScale = Vector3.one * curvePointSize;
        VRMT_CurveControlPointEntity spe = newPoint.AddComponent<VRMT_CurveControlPointEntity>();
        // The Entity layer makes the point hittable like other props, so other tools can pick it.
        newPoint.layer = LayerMask.NameToLayer("Entity");
        spe._curve = editingCurve;
        // The curve is rebuilt only once it has at least three control points.
        if (editingCurve.curveControlPoints.Count >= 3) {
            editingCurve.UpdateCurve();
        }

        return newPoint;
    }
}
