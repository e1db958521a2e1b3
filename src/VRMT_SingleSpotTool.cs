/*
 * Places one copy of the selected prop at the hand's position and rotation for each Sixense press.
 */
using UnityEngine;

public class VRMT_SingleSpotTool : VRMT_Tool {
    
    public override void DoToolDown_Sixense(VRMT_SixenseHandComponents components) {
        base.DoToolDown_Sixense(components);

        VRMT_GameController.CreateEntity(components._interface.selectedPropIdx, components.handTrans.position, components.handTrans.rotation);
    }
}
