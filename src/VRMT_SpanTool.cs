using UnityEngine;

/// <summary>
/// Controls the creation of a series of spans that form a piecewise wall.
/// </summary>
public class VRMT_SpanTool : VRMT_Tool 
{
	/// <summary>
	/// When true, the wall created will be a box room where spans of a 90 degree angle are created going forward.
	/// </summary>
	bool boxRoom = false;

	/// <summary>
	/// If true, a sketched wall path with be forced to right angles.
	/// </summary>
	[System.NonSerialized]
	public bool rightAngle;

	/// <summary>
	/// Which kind of collider the press landed on; chosen on tool down and kept for the drag and
	/// the release.
	/// </summary>
	enum StartFrom
	{
		Terrain,
		SpanPoint,
		Span
	};

	/// <summary>
	/// The start transform.
	/// </summary>
	Transform startTrans;

	/// <summary>
	/// The end transform.
	/// </summary>
	Transform endTrans;

	/// <summary>
	/// The start entity.
	/// </summary>
	VRMT_SpanPointEntity startEntity;

	/// <summary>
	/// The end entity.
	/// </summary>
	VRMT_SpanPointEntity endEntity;

	/// <summary>
	/// Whether or not both span points have been created.
	/// </summary>
	bool spanCreated;

	/// <summary>
	/// Cached on first use by SpanPointPrefab, so every later span point is cloned from the same
	/// prefab.
	/// </summary>
	private static GameObject spanPointPrefab = null;

	/// <summary>
	/// Transform of the point before the start point, used when building a box room.
	/// </summary>
	Transform prevTrans;

	/// <summary>
	/// Transform of the corner created automatically opposite the end point in a box room.
	/// </summary>
	Transform autoOppositeCornerTrans;

	/// <summary>
	/// Entity of the corner created automatically opposite the end point in a box room.
	/// </summary>
	VRMT_SpanPointEntity autoOppositeCornerEntity;

	/// <summary>
	/// Result of the downward raycast from a span to the terrain.
	/// </summary>
	RaycastHit spanToTerrainHit;

	/// <summary>
	/// An existing span point the new point is currently snapped to.
	/// </summary>
	VRMT_SpanPointEntity snapToExistingPoint;

	/// <summary>
	/// The new point being dragged when starting from a span point.
	/// </summary>
	Transform newPointFromPoint;

	/// <summary>
	/// The point the dragged point is being sketched from.
	/// </summary>
	Transform newPointFromPointStart;

	/// <summary>
	/// The span collider of the point being sketched from, used for right angle projection.
	/// </summary>
	Transform newPointFromPointStartSpanTrans;

	/// <summary>
	/// Whether the span being sketched goes backwards from the start of an existing span.
	/// </summary>
	bool makingSpanFromPointBackwards;

	/// <summary>
	/// What the current sketch started from.
	/// </summary>
	StartFrom startFrom;

	static GameObject SpanPointPrefab 
	{
		get 
		{
			if (spanPointPrefab == null) 
			{
				// Fetched lazily because the game controller may not exist yet when this class is
				// first loaded.
				spanPointPrefab = VRMT_GameController.me.staticStuff.spanPointPrefab;
			}

			return spanPointPrefab;
		}
	}
    
	/// <summary>
	/// Handles the behavior when the tool is first pressed.
	/// </summary>
	protected override void DoToolDown_Core()
	{
		base.DoToolDown_Core();

		// Cleared on every press, so a press that hits nothing leaves drag and release handling
		// switched off.
		spanCreated = false;
	}
    
	/// <summary>
	/// Handles the behaviour when the tool has been pressed and has hit an object.
	/// </summary>
	/// <param name='components'>
	/// Reference object containing the input components. (Unused)
	/// </param>
	protected override void DoToolDownAndHit_Core(VRMT_InputComponents components)
	{
		base.DoToolDownAndHit_Core(components);

		//If we hit a span then we want to take off from the span itself, so that we can change its path.  Otherwise we create a new path.
		if (hit.collider.gameObject.layer == VRMT_Layers.SpanPointEntityNum) 
		{
			startFrom = StartFrom.SpanPoint;
		} 
		else if (hit.collider.gameObject.layer == VRMT_Layers.TerrainNum) 
		{
			startFrom = StartFrom.Terrain;
		} 
		else if (hit.collider.gameObject.layer == VRMT_Layers.SpanNum) 
		{
			startFrom = StartFrom.Span;
		}

		// Set before the switch; if the hit layer matched none of the three cases, startFrom still
		// holds the previous sketch's value.
		spanCreated = true;

		//Now we determine what kind of span we will be creating.
		switch (startFrom)
		{
		case StartFrom.Terrain:
			CreateSpan(VRMT_Artpack.ActiveArtpack.wallPiece, out startTrans, out endTrans, out startEntity, out endEntity);
			startTrans.position = endTrans.position = VRMT_Snapping.GetSnappedPosition(hit.point);
			break;
			
		case StartFrom.SpanPoint:
			startEntity = hit.collider.GetComponent<VRMT_SpanPointEntity>();
			startTrans = hit.collider.transform;
			if (startEntity == null)
			{
				Debug.LogError(hit.collider.name + " is in the SpanPointEntity layer, but does not have a SpanPointEntity component!  How can this be?  Aborting.", hit.collider);
				return;
			}
			
			newPointFromPoint = null;

			//And in this case, if the player starts on a node that is at the beginning of a span, we create a span going backwards.
			if ((startEntity.next != null) && (startEntity.prev == null))
			{
				endEntity = startEntity;
				endTrans = startTrans;
				CreateSpanBackwardsFromPoint(VRMT_Artpack.ActiveArtpack.wallPiece, endEntity, out startTrans, out startEntity);
				startTrans.position = endTrans.position;
				newPointFromPoint = startTrans;

				newPointFromPointStart = endTrans;
				newPointFromPointStartSpanTrans = endEntity.WholeSpanColliderTrans;
				makingSpanFromPointBackwards = true;
			}

			// Still null here means the backwards case did not apply, so the new point is appended
			// after the start point.
			if (newPointFromPoint == null)
			{
				var spanPiece = VRMT_Artpack.ActiveArtpack.wallPiece;
				//We also create a new span point and a new span point entity.
				CreateSpanFromPoint(spanPiece, startEntity, out endTrans, out endEntity);
				newPointFromPoint = endTrans;

				newPointFromPointStart = startTrans;
				// Assumes the start point has a prev; a point with neither prev nor next would
				// throw here.
				newPointFromPointStartSpanTrans = startEntity.prev.WholeSpanColliderTrans;

				if (boxRoom) 
				{
					//They are created automatically when boxRoom is enabled.
					CreateSpanFromPoint(spanPiece, endEntity, out autoOppositeCornerTrans, out autoOppositeCornerEntity);

					//Get rid of navmesh collider.
					endEntity.WholeSpanColliderTrans.gameObject.layer = VRMT_Layers.SpanNum;

					//Make it so that we can reselect it.
					autoOppositeCornerEntity.gameObject.layer = VRMT_Layers.SpanPointEntityNum;					

					// Closes the box by joining the auto corner back to the point before the
					// start, giving four sides.
					CreateSpanBetweenPoints(spanPiece, autoOppositeCornerEntity, startEntity.prev);

					prevTrans = startEntity.prev.transform;
					endTrans.position = hit.point;
				} 
				else 
				{
					// Cleared because this field keeps its value from earlier sketches and release
					// reads it.
					makingSpanFromPointBackwards = false;
					endTrans.position = startTrans.position;
				}
			}

			break;

		case StartFrom.Span:
			//If we're dragging from a span, then we need to find out the location on the span we want to start from by raycasting downwards.
			if (Physics.Raycast(hit.point,hit.transform.up * -1, out spanToTerrainHit, Mathf.Infinity, VRMT_Layers.TerrainMask))
			{
				CreateSpan(VRMT_Artpack.ActiveArtpack.wallPiece, out startTrans, out endTrans, out startEntity, out endEntity);
				// The wall's base under the hit, not the hit itself, so the new wall begins on the
				// ground line of the old one.
				startTrans.position = endTrans.position = GetPointAlongSpan(hit.collider.GetComponent<VRMT_Span>(), spanToTerrainHit);
			}
			break;

		default:
			spanCreated = false;
			break;
		}
	}
    
	/// <summary>
	/// Handles the behaviour when the tool has been pressed, has hit an object, and has been dragged to a different point. 
	/// </summary>
	/// <param name='components'>
	/// Reference object containing the input components. (Unused)
	/// </param>
	protected override void DoToolAndHit_Core(VRMT_InputComponents components)
	{
		base.DoToolAndHit_Core(components);

		if (!spanCreated)
		{
			return;
		}

		// Release sets endTrans to null, so drag events arriving after release do nothing.
		if (endTrans == null)
		{
			return;
		}

		//If we're starting from the terrain
		switch (startFrom)
		{
		case StartFrom.Terrain:
			//We simply position the end of the span to the hit.
			if (!rightAngle)
			{
				endTrans.position = VRMT_Snapping.GetSnappedPosition(hit.point);
			}
			else
			{
				// Right angle mode keeps only the larger world-axis component. A drag of (3, 0, 5)
				// from the start becomes (0, 0, 5).
				var xProj = Vector3.Project(hit.point - startTrans.position, Vector3.right);
				var zProj = Vector3.Project(hit.point - startTrans.position, Vector3.forward);

				Vector3 relevantProj = (xProj.magnitude > zProj.magnitude) ? xProj : zProj;

				endTrans.position = VRMT_Snapping.GetSnappedPosition(startTrans.position + relevantProj);
			}

			break;

		case StartFrom.SpanPoint:
			//In this case, we have a boxRoom active in which case we simply position the points that we create automatically to a point that's the proper distance away depending on the 
			//location of the cursor.
			if (boxRoom)
			{
				// The new side runs along the previous span's right axis with length equal to the
				// cursor's distance from the start, so the box stays rectangular whatever way the
				// cursor moves.
				var offset = startEntity.prev.WholeSpanColliderTrans.right * Vector3.Distance(startTrans.position, hit.point);
				endTrans.position = startTrans.position + offset;
				autoOppositeCornerTrans.position = prevTrans.position + offset;

				endEntity.UpdateSpan();
				autoOppositeCornerEntity.UpdateSpan();
			}
			else
			{
				snapToExistingPoint = null;
				//Else we position the whole span based on the cursor position.
				//If we hit a span
				if (hit.collider.GetComponent<VRMT_Span>() != null)
				{
					//we snap to the terrain below it so we don't get a floating wall.
					if (Physics.Raycast(hit.point, -hit.transform.up, out spanToTerrainHit, Mathf.Infinity, VRMT_Layers.TerrainMask))
					{
						newPointFromPoint.position = spanToTerrainHit.point;
					}
				}
				//Else if we hit a span point 
				else if (hit.collider.GetComponent<VRMT_SpanPointEntity>() != null)
				{
					var spanPoint = hit.collider.GetComponent<VRMT_SpanPointEntity>();
					// Snaps onto the existing point; release uses snapToExistingPoint to join the
					// two walls.
					newPointFromPoint.position = spanPoint.transform.position;
					
					snapToExistingPoint = spanPoint;
				}
				else
				{
					if (!rightAngle)
					{
						newPointFromPoint.position = hit.point;
					}
					else
					{
						// Same axis pick as the terrain case, but along the axes of the span being
						// extended so the right angle follows that wall.
						var xProj = Vector3.Project(hit.point - newPointFromPointStart.position, newPointFromPointStartSpanTrans.right);
						var zProj = Vector3.Project(hit.point - newPointFromPointStart.position, newPointFromPointStartSpanTrans.forward);

						Vector3 relevantProj = (xProj.magnitude > zProj.magnitude) ? xProj : zProj;

						newPointFromPoint.position = newPointFromPointStart.position + relevantProj;
					}
				}
			}

			break;

		case StartFrom.Span:
			//If we're sketching a span from a point on another span, and the cursor is on a span
			if (hit.collider.GetComponent<VRMT_Span>() != null && Physics.Raycast(hit.point, hit.collider.transform.up * -1, out spanToTerrainHit, Mathf.Infinity, VRMT_Layers.TerrainMask)) 
			{
				//Put it on the terrain at the other end.
				endTrans.position = GetPointAlongSpan(hit.collider.GetComponent<VRMT_Span>(), spanToTerrainHit);
			}
			break;
		}

		//Update both of the span points if necessary.
		UpdateSpanFromPoint(startEntity);
	}
    
	/// <summary>
	/// Handles the behaviour when the tool has been let go.
	/// </summary>
	public override void DoToolUp()
	{
		base.DoToolUp();

		if (!spanCreated)
		{
			return;
		}

		if (startEntity == null)
		{
			Debug.LogError("no start entity, ABORT");
			return;
		}

		if (endEntity == null)
		{
			Debug.LogError("No end entity, ABORT");
			return;
		}

		var startGameObj = startEntity.gameObject;
		
		//Set the layer to SpanPointEntity so that we can drag and create new spans from the endpoints.
		var pointLayerNum = VRMT_Layers.SpanPointEntityNum;
		endEntity.gameObject.layer = pointLayerNum;
		// Both endpoints are put on the point layer so a later press can start a new span from
		// them.
		startGameObj.layer = pointLayerNum;
		
		//Set the layer of the connection named SpanNum so that nav characters won't try to walk on it.
		startEntity.WholeSpanColliderTrans.gameObject.layer = VRMT_Layers.SpanNum;
		
		//If we've updated an existing span...
		switch (startFrom)
		{
		case StartFrom.Span:
			var oldSpan = hit.collider.GetComponent<VRMT_Span>();
			if (oldSpan != null) 
			{
				//We need to do some more calculations here to decide how to place this new span point in the existing span.
				//If we're close to the span point at the beginning of the span
				var distToSpanStartPoint = Vector3.Distance(startTrans.position, oldSpan.startEntity.transform.position);
				var distToSpanEndPoint = Vector3.Distance(startTrans.position, oldSpan.startEntity.next.transform.position);

				var distToNewEndPoint = Vector3.Distance(startTrans.position, endTrans.position);

				//It's a tiny segment, so let's forget about it and just make it a normal span instead of a tiny segment.
				if (distToNewEndPoint < .5f) 
				{
					// Destroy is deferred to the end of the frame, so endEntity is unlinked in the
					// lines below before it goes.
					GameObject.Destroy(endTrans.gameObject);

					var oldOldNext = oldSpan.startEntity.next;
					oldSpan.startEntity.next = startEntity;
					startEntity.prev = oldSpan.startEntity;
					oldSpan.startEntity.UpdateSpan();

					startEntity.next = oldOldNext;
					oldOldNext.prev = startEntity;
					startEntity.UpdateSpan(false, true);
				}
				else if (distToSpanEndPoint < distToSpanStartPoint) 
				{
					//Fix the links between span points
					endEntity.next = startEntity;
					startEntity.prev = endEntity;

					//Then we create a new span from the end entity.
					endEntity.SetupSpan(VRMT_Artpack.ActiveArtpack.wallPiece);
					endEntity.UpdateSpan();

					//Get rid of navmesh collider.
					endEntity.WholeSpanColliderTrans.gameObject.layer = VRMT_Layers.SpanNum;
					
					//Combine it with existing points.
					var oldOldNext = oldSpan.startEntity.next;

					oldSpan.startEntity.next = endEntity;
					endEntity.prev = oldSpan.startEntity;
					oldSpan.startEntity.UpdateSpan();
					
					oldOldNext.prev = startEntity;
					startEntity.next = oldOldNext;
					startEntity.UpdateSpan();
				}
				else 
				{
					//Fix the links between span points
					var oldOldNext = oldSpan.startEntity.next;

					oldSpan.startEntity.next = startEntity;
					startEntity.prev = oldSpan.startEntity;
                    oldSpan.startEntity.UpdateSpan();

					endEntity.next = oldOldNext;
					oldOldNext.prev = endEntity;
												 
					endEntity.SetupSpan(VRMT_Artpack.ActiveArtpack.wallPiece);
					endEntity.UpdateSpan();

					//Get rid of navmesh collider.
					endEntity.WholeSpanColliderTrans.gameObject.layer = VRMT_Layers.SpanNum;
				}
			}
			break;
		
		case StartFrom.SpanPoint:
			//If we've let up while hovering over an existing point
			if (snapToExistingPoint != null) 
			{
				// A point with no next is the last point of a wall; only a backwards sketch can
				// attach to it.
				if (snapToExistingPoint.next == null)
				{
					if (!makingSpanFromPointBackwards)
					{
						VRMT_WorldConsole.Log("That last span didn't connect. Sorry about that.", null, VRMT_WorldConsole.LogType.Log);
						return;
					}
					//It's the end point of an earlier span, so we need to kill the span going backwards from the start entity, and
					//make it so that the end entity is tied to the existing point.
					snapToExistingPoint.next = endEntity;
					// The backward span from the start entity is dropped before the end entity is
					// linked to the existing point, so the chain continues through the snapped
					// point.
					startEntity.EraseSpan();
					endEntity.prev = snapToExistingPoint;

					//update the span.
					snapToExistingPoint.SetupSpan(VRMT_Artpack.ActiveArtpack.wallPiece);
					snapToExistingPoint.UpdateSpan();

					//turn off the terrain connection.
					snapToExistingPoint.WholeSpanColliderTrans.gameObject.layer = VRMT_Layers.SpanNum;
				}
				// A backwards sketch has no end to join onto a point that already has a next, so it
				// is left unjoined.
				else if (!makingSpanFromPointBackwards)
				{
					//It is stringed in between itself and the existing point, so we need to destroy the line we were sketching so that it "merges" as much as
					//possible with the existing wall.
					snapToExistingPoint.prev = startEntity;
					startEntity.next = snapToExistingPoint;
					
					// The dragged end point is dropped because the start now links straight to the
					// snapped point.
					GameObject.Destroy(endTrans.gameObject);

					//Tell the wall descended from the existing point that the exiting point is now its start.
					startEntity.WholeSpanColliderTrans.GetComponent<VRMT_Span>().startEntity = startEntity;
				}
			}
			break;
		}

		// Cleared so later drag events stop until a new span is created.
		endTrans = null;
	}
    
	/// <summary>
	/// Creates the new span.
	/// </summary>
	/// <param name='fillerPiece'>
	/// Filler piece used to connect all span vertices.
	/// </param>
	/// <param name='startTrans'>
	/// The start transform.
	/// </param>
	/// <param name='endTrans'>
	/// The end transform.
	/// </param>
	/// <param name='startEntity'>
	/// The start entity.
	/// </param>
	/// <param name='endEntity'>
	/// The end entity.
	/// </param>
	public static void CreateSpan(GameObject fillerPiece, out Transform startTrans, out Transform endTrans, out VRMT_SpanPointEntity startEntity, out VRMT_SpanPointEntity endEntity)
	{
		startTrans = (GameObject.Instantiate(SpanPointPrefab) as GameObject).transform;
		// The end point is cloned from the start point rather than the prefab, so it carries
		// whatever state the start point has at this moment.
		endTrans = (GameObject.Instantiate(startTrans.gameObject) as GameObject).transform;

		endTrans.parent = startTrans.parent = VRMT_SpanPointEntity.SpanPointContainer;

		startEntity = startTrans.gameObject.GetComponent<VRMT_SpanPointEntity>();
		endEntity = endTrans.gameObject.GetComponent<VRMT_SpanPointEntity>();

		//Set this span to exist between these two points.
		startEntity.next = endEntity;
		endEntity.prev = startEntity;

		startEntity.SetupSpan(fillerPiece);
	}

	/// <summary>
	/// Creates the span from point.
	/// </summary>
	/// <param name='fillerPiece'>
	/// Object used to connect span points.
	/// </param>
	/// <param name='startEntity'>
	/// Start entity.
	/// </param>
	/// <param name='endTrans'>
	/// Transform of the span part of the ending vertex point.
	/// </param>
	/// <param name='endEntity'>
	/// End entity.
	/// </param>
	static void CreateSpanFromPoint(GameObject fillerPiece, VRMT_SpanPointEntity startEntity, out Transform endTrans, out VRMT_SpanPointEntity endEntity)
	{
		//Set up points
		endTrans = (GameObject.Instantiate(SpanPointPrefab) as GameObject).transform;
		
		endTrans.parent = VRMT_SpanPointEntity.SpanPointContainer;
		
		endEntity = endTrans.gameObject.GetComponent<VRMT_SpanPointEntity>();
		
		//Set this span to exist between these two points.
		startEntity.next = endEntity;
		endEntity.prev = startEntity;
		
		startEntity.SetupSpan(fillerPiece);

	}

	/// <summary>
	/// Creates a new span point before an existing point and a span between them. Used when sketching backwards from the first point of a span.
	/// </summary>
	/// <param name="fillerPiece"> Object used to connect span points. </param>
	/// <param name="endEntity"> End entity. </param>
	/// <param name="startTrans"> Transform of the new starting vertex point. </param>
	/// <param name="startEntity"> Start entity. </param>
	static void CreateSpanBackwardsFromPoint(GameObject fillerPiece, VRMT_SpanPointEntity endEntity, out Transform startTrans, out VRMT_SpanPointEntity startEntity)
	{
		//Set up points
		startTrans = (GameObject.Instantiate(SpanPointPrefab) as GameObject).transform;

		startTrans.parent = VRMT_SpanPointEntity.SpanPointContainer;

		startEntity = startTrans.GetComponent<VRMT_SpanPointEntity>();
		
		//Set this span to exist between these two points.
		startEntity.next = endEntity;
		endEntity.prev = startEntity;

		startEntity.SetupSpan(fillerPiece);
		
	}

	static void CreateSpanBetweenPoints(GameObject fillerPiece, VRMT_SpanPointEntity startEntity, VRMT_SpanPointEntity endEntity)
	{
		startEntity.next = endEntity;
		endEntity.prev = startEntity;
		
		startEntity.SetupSpan(fillerPiece);

		//Fix the terrain collider so that the user's click will find the span point and not the point further on.
		startEntity.WholeSpanColliderTrans.gameObject.layer = VRMT_Layers.SpanPointEntityNum;
	}

	/// <summary>
	/// Called when a span point is changed. Updates all relevent links to this point.
	/// </summary>
	/// <param name="spanPoint"> Span point. </param>
	public static void UpdateSpanFromPoint(VRMT_SpanPointEntity spanPoint)
	{
		// Uses Unity's object bool check, so destroyed points count as missing.
		if (spanPoint.prev)
		{
			spanPoint.prev.UpdateSpan();
		}

		if (spanPoint.next)
		{
			spanPoint.UpdateSpan();
		}
	}

	/// <summary>
	/// Gets the point along span.
	/// </summary>
	/// <returns> The proper point along span. </returns>
	/// <param name="span"> The span. </param>
	/// <param name="groundHit"> The raycast hit from the ground </param>

	private Vector3 GetPointAlongSpan(VRMT_Span span, RaycastHit groundHit)
	{
		var spanStart = span.startEntity.transform.position;
		var spanEnd = span.startEntity.next.transform.position;
		
		var distToPoint = Vector3.Distance(spanStart, groundHit.point);
		var spanLength = Vector3.Distance(spanStart, spanEnd);

		// Only the distance from the span start is used. With start (0,0,0), end (10,0,0) and a
		// ground hit at (4,0,3), the distance is 5 and the result is (5,0,0).
		return Vector3.Lerp(spanStart, spanEnd, distToPoint/spanLength);
	}
}
