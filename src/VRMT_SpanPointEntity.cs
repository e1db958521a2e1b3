/*
 * Points linked through prev and next form wall chains. Each point that has a next fills the
 * segment to it with collider-less copies of a filler piece, stretched so they fit exactly. One
 * collider object is scaled to cover the whole segment. SetupSpan must run first: it measures the
 * filler's collider depth and creates the segment collider, binding that collider's VRMT_Span to
 * this point. Moving a point rebuilds both segments that touch it. The erase methods relink
 * neighbours and destroy any point left with no segment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VRMT_SpanPointEntity : VRMT_ConstraintListener {

	private const bool OnlyOrientYaw = false;
	private const float Gap = 0;
	private const bool StretchToFit = true;

	/// <summary>
	/// A segment belongs to the point whose next is set; the last point of a chain owns no pieces.
	/// </summary>
	public VRMT_SpanPointEntity next;
	public VRMT_SpanPointEntity prev;

	[NonSerialized]
	public GameObject fillerPiece;
	/// <summary>
	/// Scale of the filler; pieces keep its x and y and stretch only z.
	/// </summary>
	[NonSerialized]
	public Vector3 origPieceLocalScale;
	[NonSerialized]
	public float origLocalScaleOnAxis;

    /// <summary>
    /// Shared counter; each point takes the next value in Start, so ids are unique among started
    /// points.
    /// </summary>
    private static int maxId = 0;
	[NonSerialized]
	public int id; // so we can tell these apart for merging

	private static Transform spanPointContainer;
	public static Transform SpanPointContainer {
		// Created lazily on first access and reused until destroyed.
		get { return spanPointContainer != null ? spanPointContainer : (spanPointContainer = new GameObject("Span Point Container").transform); }
	}

	/// <summary>
	/// Destroys every span point with its wall pieces, which hang outside the container; the next
	/// access makes a new container.
	/// </summary>
	public static void DestroyAll() {
		if (spanPointContainer == null)
			return;
		foreach (VRMT_SpanPointEntity spanPoint in spanPointContainer.GetComponentsInChildren<VRMT_SpanPointEntity>())
			spanPoint.DestroyPieces();
		Destroy(spanPointContainer.gameObject);
		spanPointContainer = null;
	}

	private int pieceCount = 0;
	/// <summary>
	/// Filler copies for this point's segment, ordered from this point toward next.
	/// </summary>
	private readonly List<Transform> pieces = new List<Transform>();

	public Transform WholeSpanColliderTrans { get; private set; }

	/// <summary>
	/// False until SetupSpan runs; UpdateSpan does nothing before then.
	/// </summary>
	private bool setup = false;
	private Vector3 origPieceColliderSize;
	private float origPieceColliderWidth; // width of the collider of the filler piece

	void Start() {
		// Before Start runs, id is still zero, the same as the first point's id.
		id = maxId++;
	}

	public void SetupSpan(GameObject fillerPiece) {
		setup = true;
		this.fillerPiece = fillerPiece;

		// Sizes come from a temporary instance that is destroyed right after measuring.
		GameObject dynamicFillerPiece = Instantiate(fillerPiece) as GameObject;
		this.origPieceLocalScale = dynamicFillerPiece.transform.localScale;
		this.origPieceColliderSize = dynamicFillerPiece.collider.bounds.size;
        // Z is the repeat axis because LookRotation points each piece's z toward the next point.
        this.origPieceColliderWidth = this.origPieceColliderSize.z;
        this.origLocalScaleOnAxis = this.origPieceLocalScale.z;
		Destroy (dynamicFillerPiece);

		// Now that we know width of span components and relations, make the master collider and hook it up to the span constraint
		GameObject wholeThing = Instantiate (VRMT_GameController.me.staticStuff.wallColliderBase) as GameObject;
		WholeSpanColliderTrans = wholeThing.transform;
		WholeSpanColliderTrans.parent = this.transform;
		VRMT_Span s = WholeSpanColliderTrans.GetComponent<VRMT_Span> ();
		if (!s) {
			Debug.LogError ("No Span constraint on the WholeSpanColliderTrans object; aborting!");
			// On this path the collider stays parented but has no start entity.
			return;
		}
		s.startEntity = this;
	}

	/// <summary>
	/// The previous point's segment ends here, so it is rebuilt as well.
	/// </summary>
	public override void UpdateConstraint () {
		base.UpdateConstraint ();
		this.UpdateSpan ();
		if (prev)
			prev.UpdateSpan ();
	}
	
	/// <summary>
	/// With skipCollider set, the segment collider keeps its last pose; only pieces are rebuilt.
	/// </summary>
	public void UpdateSpan(bool skipCollider = false, bool debug = false) {
		if (!setup) {
			if (debug)
				Debug.LogError ("Not set up!", this);
			return;
		}

		if (this.next == null)
			return;

		Vector3 start = this.transform.position;
		Vector3 end = this.next.transform.position;
		float distance = Vector3.Distance (start, end);

		// With a filler width of 2, a distance of 5.5 gives 2 pieces, and a distance of 1.2 rounds
		// down to 0, which is raised to 1.
		int newPieceCount = (int)(distance / this.origPieceColliderWidth);
		if (newPieceCount == 0)
			newPieceCount = 1;

		// Pieces are created or destroyed only when the count changes; otherwise the existing ones
		// are just moved.
		if (newPieceCount != this.pieceCount) {
			this.pieceCount = newPieceCount;

			if (this.pieceCount > pieces.Count) { // we need to make some more
				int pieceCountBeforehand = pieces.Count;
				// Colliders are stripped from each copy, so only the whole-segment collider is
				// hit.
				for (int i = 0; i < this.pieceCount - pieceCountBeforehand; i++) {
					GameObject newPiece = Instantiate (fillerPiece) as GameObject;
					Transform newT = newPiece.transform;
					 
					// Get rid of colliders
					Collider[] colliders = newPiece.GetComponents<Collider>();
					for (int j = 0; j < colliders.Length; j++) {
						Destroy (colliders[j]);
					}

					pieces.Add (newT);
				}
			} else if (this.pieceCount < pieces.Count) { // too many pieces
				int startPieceCount = pieces.Count;
				// Removes from the end so the remaining indices stay valid.
				for (int i = startPieceCount - 1; i >= this.pieceCount; i--) {
					Destroy (pieces[i].gameObject);
					pieces.RemoveAt (i);
				}
			}
		}

		Vector3 itemToItem = (end - start).normalized;
		Quaternion rot = Quaternion.LookRotation (itemToItem);
		Quaternion iPieceRot = rot;

		// This equals distance divided by pieceCount. With a distance of 5.5 and 2 pieces of width
		// 2, each piece becomes 2.75 wide, and its z scale becomes 1.375 times the original.
		float betterPieceWidth = this.origPieceColliderWidth + ((distance - this.origPieceColliderWidth * pieceCount) / pieceCount);
		float betterLocalScale = (betterPieceWidth / this.origPieceColliderWidth) * this.origLocalScaleOnAxis;

		for (int i = 0; i < this.pieces.Count; i++) {
			// Piece i starts i widths along the segment, so in that example the pieces start at 0
			// and 2.75.
			this.pieces [i].position = start + itemToItem * (betterPieceWidth * i);
			this.pieces [i].rotation = iPieceRot;
			this.pieces [i].localScale = new Vector3(this.origPieceLocalScale.x, this.origPieceLocalScale.y, betterLocalScale);
		}

		if (skipCollider)
			return;

		this.WholeSpanColliderTrans.rotation = rot;
		// Centred at the midpoint with z scaled to the full distance, so one collider covers the
		// whole segment.
		this.WholeSpanColliderTrans.position = Vector3.Lerp(start, end, 0.5f);
		this.WholeSpanColliderTrans.localScale = new Vector3(this.origPieceColliderSize.x, this.origPieceColliderSize.y, distance);
	}

	/// <summary>
	/// Removes the segment from this point to next. Next is destroyed if it was the chain's end,
	/// and otherwise becomes the start of a new chain. This point is destroyed if it has no prev,
	/// and otherwise becomes an end that keeps prev's segment.
	/// </summary>
	public void EraseSpan() {
		DestroyPieces ();
		if (next) {
			// A final point has no pieces of its own, since UpdateSpan returns early without a
			// next.
			if (!next.next) { // next is last
				Destroy(next.gameObject);
			} else { // detach next from me
				next.prev = null;
			}
		}
		if (!prev) { // just erase
			Destroy(gameObject);
		} else { // drop my collider and detach from next
				Destroy (this.WholeSpanColliderTrans.gameObject);
				next = null;
		}
	}

	/// <summary>
	/// Empties the list so later counts start from zero pieces.
	/// </summary>
	private void DestroyPieces() {
		foreach (Transform piece in this.pieces)
			Destroy (piece.gameObject);
		pieces.Clear ();
	}

	/// <summary>
	/// Removes this point from its chain. A middle point is bridged by linking prev straight to
	/// next. As the last point, prev gives up its segment and is destroyed if it has no prev of its
	/// own. As the first point of a two-point chain, next is destroyed.
	/// </summary>
	public void EraseSpanPoint() {
		DestroyPieces ();

		if (next && prev) { // merge next and prev
			prev.next = next;
			next.prev = prev;
			// Rebuilds prev's pieces and collider to stretch over the merged distance.
			prev.UpdateSpan();
		} else if (prev && !next) { // last of span
			prev.DestroyPieces();
			if (prev.prev == null) {
				Destroy(prev.gameObject);
			} else {
				Destroy(prev.WholeSpanColliderTrans.gameObject);
				prev.next = null;
			}
		} else if (next && next.next == null) { // first of span
			Destroy(next.gameObject);
		}
	}
}
