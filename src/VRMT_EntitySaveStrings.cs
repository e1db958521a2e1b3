/*
 * Holds JSON property names as string constants for entity transforms, scene-level data (format
 * version, active artpack, entity and environment lists, sub-entities) and span-point links.
 */
using UnityEngine;

/// <summary>
///   <para>Names of all the JSON properties used in VRMT_EntitySaveUtil.</para>
/// </summary>
public class VRMT_EntitySaveStrings
{
	public const string PropIdxField = "propIdx";

	public const string PositionField = "position";

	public const string RotationField = "rotation";

	public const string ScaleField = "scale";

	public const string FormatVersionField = "formatVersion";

	public const string ActiveArtpackField = "activeArtpack";

	public const string EntitiesListField = "entities";

	public const string EnvironmentField = "environment";

	public const string EnvironmentEntitiesField = "environmentEntities";

	public const string SubEntitiesField = "subEntities";

	public const string SpanPointsField = "spanPoints";

	public const string SpanPointId = "spanPointId";

	public const string Next = "next";

	public const string Prev = "prev";

	/// <summary>
	/// The V1_ keys name single components with dotted strings such as "position.x", beside the
	/// whole-value keys "position", "rotation" and "scale"; rotation has four components, x to w,
	/// as a quaternion has.
	/// </summary>
	public const string V1_PositionXField = "position.x";

	public const string V1_PositionYField = "position.y";

	public const string V1_PositionZField = "position.z";

	public const string V1_RotationXField = "rotation.x";

	public const string V1_RotationYField = "rotation.y";

	public const string V1_RotationZField = "rotation.z";

	public const string V1_RotationWField = "rotation.w";

	public const string V1_ScaleXField = "scale.x";

	public const string V1_ScaleYField = "scale.y";

	public const string V1_ScaleZField = "scale.z";
}
