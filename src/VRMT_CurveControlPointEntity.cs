/*
 * Control point of a curve. While it is selected, a coroutine recomputes the parent curve every
 * frame. Selecting lowers the curve material's alpha by 0.25 and unselecting adds it back, so an
 * alpha of 1 reads 0.75 while editing.
 */
using UnityEngine;
using System.Collections;

public class VRMT_CurveControlPointEntity : VRMT_Entity {

  public CurveObject _curve;
  protected Color EditingTint = new Color(0, 0, 0, 0.25f);

  public CurveObject curve {
    get {
      if (!_curve) {
        _curve = transform.parent.gameObject.GetComponent<CurveObject>();
      }
      return _curve;
    }
  }

  public MeshRenderer renderer {
    get {
      return curve.gameObject.GetComponent<MeshRenderer>();
    }
  }

  /// <summary>
  /// Scans every point without stopping, so the last match wins. If this object is not in the list,
  /// the result is 0, the same as for the first point.
  /// </summary>
  public int myIndex {
    get {
      int index = 0;
      for (int i = 0; i < curve.curveControlPoints.Count; i++) {
        if (curve.curveControlPoints[i] == this.gameObject) {
          index = i;
        }
      }

      return index;
    }
  }

  public IEnumerator WhileSelected() {
    while (selected) {
      // Reads the property, which fills the cached field when it is still empty.
      curve.UpdateCurve();
      yield return null;
    }

    yield break;
  }

  public override void SetSelected() {
    base.SetSelected();
    selected = true;
    StartCoroutine(WhileSelected());
    // Reading curve here fills _curve, which the following line relies on.
    curve.curveMat.color -= EditingTint;
    _curve.UpdateCurve();
  }

  public override void SetUnselected() {
    base.SetUnselected();
    selected = false;
    curve.curveMat.color += EditingTint;
    _curve.UpdateCurve();
  }
}
