/*
 * On a press over a span, builds two new span points pushed one unit against the span's right axis
 * and splices them into the span chain. The chain start → next becomes start → new start → new end
 * → next, which pushes that wall segment outward. The affected spans are then rebuilt and put on
 * the span layers.
 */
using UnityEngine;

public class VRMT_ExtrudeSpanTool : VRMT_Tool {

    Transform newSpanStartTrans, newSpanEndTrans;
    VRMT_SpanPointEntity newSpanStartEntity, newSpanEndEntity;
    
    protected override void DoToolDownAndHit_Core(VRMT_InputComponents components) {
        base.DoToolDownAndHit_Core(components);
        
        VRMT_Span spanHit = hit.collider.GetComponent<VRMT_Span>();
        if (spanHit == null) { return; }

        // Each missing link logs an error and aborts before anything is created.
        if (spanHit.startEntity == null) { Debug.LogError("span start ent null", spanHit); return; }
        if (spanHit.startEntity.WholeSpanColliderTrans == null) { Debug.LogError("span start whole coll span null", spanHit); return; }
        if (spanHit.startEntity.next == null) { Debug.LogError("Span end null", spanHit); return; }
        // right is a unit axis, so the new points sit exactly one unit away from the originals.
        Vector3 normal = spanHit.startEntity.WholeSpanColliderTrans.right;
        VRMT_SpanTool.CreateSpan(VRMT_Artpack.ActiveArtpack.wallPiece, out newSpanStartTrans, out newSpanEndTrans, out newSpanStartEntity, out newSpanEndEntity);

        newSpanStartTrans.position = spanHit.startEntity.transform.position - normal;
        newSpanEndTrans.position = spanHit.startEntity.next.transform.position - normal;
        newSpanStartEntity.UpdateSpan(false);

        // The new end is linked both ways to the old next point, then given its own span piece so
        // that it reconnects to that point.
        newSpanEndEntity.next = spanHit.startEntity.next;
        spanHit.startEntity.next.prev = newSpanEndEntity;
        newSpanEndEntity.SetupSpan(VRMT_Artpack.ActiveArtpack.wallPiece);
        newSpanEndEntity.UpdateSpan(false);
        newSpanEndEntity.WholeSpanColliderTrans.gameObject.layer = VRMT_Layers.SpanNum;

        // Only now is the original start pointed at the new start, so its rebuilt span runs to the
        // offset point instead of straight to the old next.
        spanHit.startEntity.next = newSpanStartEntity;
        newSpanStartEntity.prev = spanHit.startEntity;
        spanHit.startEntity.UpdateSpan(false);
        newSpanStartEntity.gameObject.layer = newSpanEndEntity.gameObject.layer = VRMT_Layers.SpanPointEntityNum;
        newSpanStartEntity.WholeSpanColliderTrans.gameObject.layer = newSpanEndEntity.WholeSpanColliderTrans.gameObject.layer = VRMT_Layers.SpanNum;
    }
}
