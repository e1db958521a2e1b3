/*
 * Indexes static environment pieces by id so the scene loader can reposition them. Setup adds
 * without clearing, so a repeated call or a duplicate id makes Dictionary.Add throw.
 */
using Artpack;
using System.Collections.Generic;
using UnityEngine;

public class VRMT_PresetEnvironment {

  public static Dictionary<string, VRMT_EnvironmentEntity> presetEnvironmentPieces = new Dictionary<string, VRMT_EnvironmentEntity>();

  public static void Setup() {
    VRMT_EnvironmentEntity[] entities = VRMT_GameController.me.staticEnvironment.GetComponentsInChildren<VRMT_EnvironmentEntity>();
    foreach (VRMT_EnvironmentEntity entity in entities) {
      presetEnvironmentPieces.Add(entity.id, entity);
    }
  }
}
