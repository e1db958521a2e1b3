/*
 * Central layer and tag names, with layer indices and masks derived from them. The index
 * properties look the name up on every read. The mask fields hold the default zero until Init
 * runs, so Init must come before anything uses them.
 */
using UnityEngine;

public class VRMT_Layers {

  public const string uGUI = "UI";
  public const string vrGUI = "vrGUI";
  public const string Terrain = "Terrain";
  public const string Entity = "Entity";
  public const string NextButton = "NextButton";
  public const string Water = "Water";
  public const string OpticalForwardButtonSurface = "OpticalForwardButtonSurface";

  public const string SpanPointEntity = "SpanPointEntity";
  public const string Span = "Span";
  /// <summary>
  /// A tag name rather than a layer, so it has no mask or index.
  /// </summary>
  public const string bridgeTag = "Bridge";

  public static LayerMask uGUIMask;
  public static LayerMask vrGUIMask;
  public static LayerMask TerrainMask;
  public static LayerMask EntityMask;
  public static LayerMask NextButtonMask;
  public static LayerMask WaterMask;
  public static LayerMask OpticalForwardButtonSurfaceMask;
  public static LayerMask SpanPointEntityMask;
  public static LayerMask SpanMask;

  public static int UGuiNum {
    get {
      return LayerMask.NameToLayer(uGUI);
    }
  }

  public static int TerrainNum {
    get {
      return LayerMask.NameToLayer(Terrain);
    }
  }

  public static int WaterNum {
    get {
      return LayerMask.NameToLayer(Water);
    }
  }

  public static int EntityNum {
    get {
      return LayerMask.NameToLayer(Entity);
    }
  }

  public static int SpanPointEntityNum {
    get {
      return LayerMask.NameToLayer(SpanPointEntity);
    }
  }

  public static int SpanNum {
    get {
      return LayerMask.NameToLayer(Span);
    }
  }

  /// <summary>
  /// Each mask is 1 shifted by the layer index, so layer 8 gives 256. An undefined name makes
  /// NameToLayer return -1. C# masks the shift count, so 1 &lt;&lt; -1 sets only bit 31.
  /// </summary>
  public static void Init() {
    uGUIMask = 1 << LayerMask.NameToLayer(uGUI);
    vrGUIMask = 1 << LayerMask.NameToLayer(vrGUI);
    TerrainMask = 1 << LayerMask.NameToLayer(Terrain);
    EntityMask = 1 << LayerMask.NameToLayer(Entity);
    NextButtonMask = 1 << LayerMask.NameToLayer(NextButton);
    WaterMask = 1 << LayerMask.NameToLayer(Water);
    OpticalForwardButtonSurfaceMask = 1 << LayerMask.NameToLayer(OpticalForwardButtonSurface);
    SpanPointEntityMask = 1 << LayerMask.NameToLayer(SpanPointEntity);
    SpanMask = 1 << LayerMask.NameToLayer(Span);
  }
}
