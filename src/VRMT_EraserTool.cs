/*
 * Erases the entity under the tool's hit while the tool is held, at most once per eraseDelay
 * seconds. Before destroying it, the code detaches it from any curve, span or span point it
 * belongs to, and rebuilds that curve.
 */
using UnityEngine;

public class VRMT_EraserTool : VRMT_Tool {
    
    public float eraseDelay = 0.5f;
    float lastErasedTime;

    public override void Setup() {
        base.Setup();
        lastErasedTime = 0;
    }

    protected override void DoToolAndHit_Core(VRMT_InputComponents components) {
        base.DoToolAndHit_Core(components);

        // Setup and release both reset lastErasedTime to 0. The first erase of a press therefore
        // happens at once, and later ones wait for eraseDelay.
        if (Time.time - lastErasedTime < eraseDelay) { return; }

        AudioSource.PlayClipAtPoint(VRMT_AudioController.eraserClip, hit.transform.position, VRMT_AudioController.eraserVolume);
        
        CurveObject editingCurve = null;
        // The owning curve is read before the object is destroyed, so the curve can be updated
        // afterwards.
        VRMT_CurveControlPointEntity vccpe = hit.collider.gameObject.GetComponent<VRMT_CurveControlPointEntity>();
        if (vccpe) { editingCurve = vccpe._curve ; }

        VRMT_Span spanToErase = hit.collider.gameObject.GetComponent<VRMT_Span>();
        // Hitting a span removes the whole span through its start entity.
        if (spanToErase) { spanToErase.startEntity.EraseSpan(); }
        
        VRMT_SpanPointEntity vscpe = hit.collider.gameObject.GetComponent<VRMT_SpanPointEntity>();
        if (vscpe) { vscpe.EraseSpanPoint(); }

        Destroy(hit.collider.gameObject);
        // Destroy takes effect at frame end, so the point leaves its curve before the rebuild.
        if (editingCurve != null) { editingCurve.curveControlPoints.Remove(hit.collider.gameObject); editingCurve.UpdateCurve(); }
        originalMaterials.Clear();

        // Recording the time starts the next delay window.
        lastErasedTime = Time.time;
    }

    public override void DoToolUp() {
        base.DoToolUp();
        lastErasedTime = 0;
    }
}
