/*
 * Saves the scene as JSON and restores it. Save and LoadScene both switch on the same data source,
 * so they write and read the same place. CreateSaveString gathers three groups: the props under
 * the entity container, the span points under their container, and the static environment pieces,
 * tagged with a format version. LoadFromJSON moves the existing environment pieces and recreates
 * the props through VRMT_Entity.Create. It then rebuilds span points in two passes, so a next or
 * prev id can name a point listed later. Data without formatVersion goes to the version-1 reader.
 */
using UnityEngine;
using System.Collections.Generic;
using Artpack;
using System;
using System.IO;

public class VRMT_EntitySaveLoad {

  /// <summary>
  /// Written into every save. The structured reader runs only when the stored number, cast to int,
  /// equals this value, so a file holding 3 is rejected.
  /// </summary>
  public const int SaveFormatVersion = 2;

  /// <summary>
  /// False while LoadFromJSON rebuilds and true at the end, including after an unsupported version.
  /// A null load returns before it is touched.
  /// </summary>
  public static bool LoadDone { get; private set; }

  /// <summary>
  /// Filled by the first span-point pass and read by the second to resolve next/prev ids. Each load
  /// replaces it with a new dictionary.
  /// </summary>
  private static Dictionary<int, VRMT_SpanPointEntity> SpanPointsById;

  private static bool allChangesSaved = false;
  public static bool AllChangesSaved {
    get {
      return allChangesSaved;
    }
    // Every assignment notifies the UI, even when the value is unchanged.
    set {
      allChangesSaved = value;
      VRMT_UIController.UpdatedSceneSaved();
    }
  }
  
  private static DataSource saveLoadDataSource = DataSource.LocalFile;

  public static void Save() {
    switch (saveLoadDataSource) {
      case DataSource.PlayerPrefs: {
          // The same key is read back by GetLoadStringFromPlayerPrefs.
          PlayerPrefs.SetString("scene", VRMT_EntitySaveLoad.CreateSaveString().Print(false));
        }
        break;
      case DataSource.LocalFile: {
          SaveLocalFile();
        }
        break;
      default: {
          VRMT_WorldConsole.Log("Save/Load data source not supported!", null, VRMT_WorldConsole.LogType.Log);
        }
        break;
    }

    AllChangesSaved = true;
  }  

  /// <summary>
  /// Iterating a Transform visits its direct children only, so each container contributes one JSON
  /// entry per child.
  /// </summary>
  public static JSONObject CreateSaveString() {

    JSONObject jsonString = new JSONObject(JSONObject.Type.OBJECT);

    if (VRMT_Entity.entityContainer != null) {
      foreach (Transform entityTrans in VRMT_Entity.entityContainer) {
                
        JSONObject entityJson = new JSONObject(JSONObject.Type.OBJECT);
        // Stores the index as first requested, before Create clamped it. With 5 props, a requested
        // 7 is built as 4 but saved as 7 again, so the scene keeps its intended prop under a
        // larger artpack.
        entityJson.AddField("propIdx", entityTrans.GetComponent<VRMT_Entity>().originalArtpackPropIdx);

				JSONObject entityPosJson = new JSONObject(JSONObject.Type.OBJECT);
				entityPosJson.AddField("x", entityTrans.position.x);
				entityPosJson.AddField("y", entityTrans.position.y);
				entityPosJson.AddField("z", entityTrans.position.z);
				entityJson.AddField("position", entityPosJson);

				// Rotation is stored as world quaternion components and scale as localScale. The
				// loader restores them through Create's rotation argument and a later localScale
				// assignment.
				JSONObject entityRotJson = new JSONObject(JSONObject.Type.OBJECT);
				entityRotJson.AddField("x", entityTrans.rotation.x);
				entityRotJson.AddField("y", entityTrans.rotation.y);
				entityRotJson.AddField("z", entityTrans.rotation.z);
				entityRotJson.AddField("w", entityTrans.rotation.w);
				entityJson.AddField("rotation", entityRotJson);

				JSONObject entityScaleJson = new JSONObject(JSONObject.Type.OBJECT);
				entityScaleJson.AddField("x", entityTrans.localScale.x);
				entityScaleJson.AddField("y", entityTrans.localScale.y);
				entityScaleJson.AddField("z", entityTrans.localScale.z);
				entityJson.AddField("scale", entityScaleJson);

				// Sub-entities are saved with world positions keyed by id. The loader matches them
				// back to children by that id.
				VRMT_SubEntity[] subEntities = entityTrans.gameObject.GetComponentsInChildren<VRMT_SubEntity>();
	      if(subEntities.Length > 0) {
          
	        JSONObject subEntityArray = new JSONObject(JSONObject.Type.OBJECT);
          foreach(VRMT_SubEntity se in subEntities) {
            JSONObject subEntityJson = new JSONObject(JSONObject.Type.OBJECT);
            subEntityJson.AddField("id", se.id);  

	          JSONObject subEntityPosJson = new JSONObject(JSONObject.Type.OBJECT);
            subEntityPosJson.AddField("x", se.transform.position.x);
            subEntityPosJson.AddField("y", se.transform.position.y);
            subEntityPosJson.AddField("z", se.transform.position.z);
	          subEntityJson.AddField("position", subEntityPosJson);

            subEntityArray.Add(subEntityJson);            
          }          
          entityJson.AddField("subEntities", subEntityArray);
        }
        
        jsonString.Add(entityJson);
      }
    }

    // Links are stored as neighbour ids, because the second load pass turns ids back into object
    // references.
    JSONObject spanPointContainerJson = new JSONObject(JSONObject.Type.OBJECT);
    if (VRMT_SpanPointEntity.SpanPointContainer != null) {
      foreach (Transform spanPointEntityTrans in VRMT_SpanPointEntity.SpanPointContainer) {
        VRMT_SpanPointEntity spanPointEntity = spanPointEntityTrans.GetComponent<VRMT_SpanPointEntity>();
        if (spanPointEntity) {
          JSONObject spanPointJson = new JSONObject(JSONObject.Type.OBJECT);

          spanPointJson.AddField("spanPointId", (spanPointEntity.id));

          JSONObject positionJson = new JSONObject(JSONObject.Type.OBJECT);
          positionJson.AddField("x", spanPointEntityTrans.position.x);
          positionJson.AddField("y", spanPointEntityTrans.position.y);
          positionJson.AddField("z", spanPointEntityTrans.position.z);
          spanPointJson.AddField("position", positionJson);

          if(spanPointEntity.next || spanPointEntity.prev) {            
            // Each neighbour is written only when present, so the ends of a chain lack next or
            // prev.
            if(spanPointEntity.next) {
              spanPointJson.AddField("next", spanPointEntity.next.id);
            }
            if(spanPointEntity.prev) {
              spanPointJson.AddField("prev", spanPointEntity.prev.id);
            }
          }

          spanPointContainerJson.Add(spanPointJson);
        } else {
          Debug.LogError("Things that aren't span point entities are in the span point container! ABORT!", spanPointEntityTrans);
        }
      }
    }

		JSONObject environmentJson = new JSONObject(JSONObject.Type.OBJECT);
		JSONObject environmentEntityArray = new JSONObject(JSONObject.Type.OBJECT);
		// The id of each piece is the key the loader looks up in
		// VRMT_PresetEnvironment.presetEnvironmentPieces.
		VRMT_EnvironmentEntity[] entities = VRMT_GameController.me.staticEnvironment.GetComponentsInChildren<VRMT_EnvironmentEntity>();
		foreach (VRMT_EnvironmentEntity entity in entities) {
			JSONObject environmentPieceJSON = new JSONObject(JSONObject.Type.OBJECT);
			environmentPieceJSON.AddField("id", entity.id);

			JSONObject positionJson = new JSONObject(JSONObject.Type.OBJECT);
			positionJson.AddField("x", entity.transform.position.x);
			positionJson.AddField("y", entity.transform.position.y);
			positionJson.AddField("z", entity.transform.position.z);
			environmentPieceJSON.AddField("position", positionJson);

			environmentEntityArray.Add(environmentPieceJSON);
		}
		// The loader checks that this field exists but does not read its value.
		environmentJson.AddField("id", "med-room");
		environmentJson.AddField("environmentEntities", environmentEntityArray);

		JSONObject topLevelJson = new JSONObject(JSONObject.Type.OBJECT);
		topLevelJson.AddField("formatVersion", SaveFormatVersion);
		topLevelJson.AddField("activeArtpack", VRMT_Artpack.ActiveArtpackIdx);
		topLevelJson.AddField("environment", environmentJson);
		topLevelJson.AddField("entities", jsonString);
		topLevelJson.AddField("spanPoints", spanPointContainerJson);

		return topLevelJson;
  }

  /// <summary>
  /// Both branches open the scene path for writing from the start, so the file ends up holding only
  /// this save.
  /// </summary>
  static void SaveLocalFile() {
    StreamWriter sw;
    if (File.Exists(VRMT_Config.SceneToLoad)) {
      sw = new StreamWriter(VRMT_Config.SceneToLoad);
    } else {
      sw = File.CreateText(VRMT_Config.SceneToLoad);
    }

    JSONObject jsonString = VRMT_EntitySaveLoad.CreateSaveString();
    sw.WriteLine(jsonString.Print(false));
    sw.Close();
    VRMT_WorldConsole.Log("Saved to " + VRMT_Config.SceneToLoad, null, VRMT_WorldConsole.LogType.Log);
  }

  /// <summary>
  /// Requires the config to be loaded. A non-empty name is passed to VRMT_Config.SetSceneName
  /// before reading; an empty one keeps the current setting.
  /// </summary>
  public static void LoadScene(string sceneName = "") {

    if (!VRMT_Config.ConfigLoaded) {
      VRMT_WorldConsole.Log("Config not loaded! Can't get the level.", null, VRMT_WorldConsole.LogType.Log);
      return;
    }

    if(sceneName != System.String.Empty) {
      VRMT_Config.SetSceneName(sceneName);
    }

    JSONObject loadJson = JSONObject.nullJO;
    switch (saveLoadDataSource) {
      case DataSource.PlayerPrefs: {
          loadJson = GetLoadStringFromPlayerPrefs();
        }
        break;
      case DataSource.LocalFile: {
          loadJson = GetLoadStringFromLocalFile();
        }
        break;
      default: {
          VRMT_WorldConsole.Log("Save/Load data source not supported!", null, VRMT_WorldConsole.LogType.Log);
        }
        // An unsupported source returns without calling LoadFromJSON.
        return;
    }    
    LoadFromJSON(loadJson);
  }  

  public static void LoadFromJSON(JSONObject loadJson) {
    // Rejects the shared null object, a parsed literal null, or a value with no list (such as a
    // bare number), before LoadDone changes.
    if (loadJson == JSONObject.nullJO || loadJson.ToString() == "null" || loadJson.list == null) {
      VRMT_WorldConsole.Log("Load data is null!", null, VRMT_WorldConsole.LogType.Log);
      return;
    }

    LoadDone = false;
    if (loadJson.HasField("formatVersion")) {
      if ((int)loadJson.GetField("formatVersion").n == SaveFormatVersion) {

        // If either field is missing, the error is logged and nothing is rebuilt. The method still
        // reaches the end, setting LoadDone and logging the finish.
        if (loadJson.HasFields(new string[] { "activeArtpack", "entities" })) {
          //We don't care about the activeArtpack data because we have already loaded that on menu selection.
          if(loadJson.HasField("environment")) {
						JSONObject environmentObject = loadJson.GetField("environment");
						if(environmentObject.HasFields(new string[] {"id", "environmentEntities"})) {
							// No environment pieces are created here. Only preset pieces whose id
							// is in the dictionary are moved, and unknown ids or incomplete
							// positions are passed over.
							foreach(JSONObject entity in environmentObject.GetField("environmentEntities").list) {
								if(entity.HasFields(new string[] {"id", "position" })) {
									string id = entity.GetField("id").str;
									if(VRMT_PresetEnvironment.presetEnvironmentPieces.ContainsKey(id)) {
										JSONObject positionJSON = entity.GetField("position");
										if(positionJSON.HasFields(new string[] {"x", "y", "z" })) {
											VRMT_PresetEnvironment.presetEnvironmentPieces[id].transform.position = new Vector3(positionJSON.GetField("x").n, positionJSON.GetField("y").n, positionJSON.GetField("z").n);
										}
									}
								}
							}
						}
					}
          foreach (JSONObject entity in loadJson.GetField("entities").list) {
            // An entity needs all four fields, and each of position, rotation and scale needs
            // every component. Otherwise it is logged and skipped.
            if (entity.HasFields(new string[] { "propIdx", "position", "rotation", "scale" })) {
              JSONObject pos = entity.GetField("position");
              JSONObject rot = entity.GetField("rotation");
              JSONObject scale = entity.GetField("scale");
              if (pos.HasFields(new string[] { "x", "y", "z" }) &&
                rot.HasFields(new string[] { "x", "y", "z", "w" }) &&
                scale.HasFields(new string[] { "x", "y", "z" })) {

                // Create returns null for a prefab without VRMT_Entity; that entity is skipped.
                Transform entityTrans = VRMT_Entity.Create((int)entity.GetField("propIdx").n,
                  new Vector3(pos.GetField("x").n, pos.GetField("y").n, pos.GetField("z").n),
                  new Quaternion(rot.GetField("x").n, rot.GetField("y").n, rot.GetField("z").n, rot.GetField("w").n));
                if (entityTrans == null) continue;

                // Scale is applied after Create, because Create takes only position and rotation.
                entityTrans.localScale = new Vector3(scale.GetField("x").n, scale.GetField("y").n, scale.GetField("z").n);

                if (entity.HasField("subEntities")) {
                  JSONObject subEntities = entity.GetField("subEntities");
                  foreach (JSONObject subEntity in subEntities.list) {
                    if (subEntity.HasFields(new string[] { "id", "position" })) {                      
                      // For each saved sub-entity, every child is checked, so all children sharing
                      // that id move to the same saved position.
                      VRMT_SubEntity[] childEntities = entityTrans.gameObject.GetComponentsInChildren<VRMT_SubEntity>();
                      foreach(VRMT_SubEntity childEntity in childEntities) {
                        if(childEntity.id == subEntity.GetField("id").str) {
                          JSONObject subEntityPos = subEntity.GetField("position");
                          if (subEntityPos.HasFields(new string[] { "x", "y", "z" })) {
                            childEntity.transform.position = new Vector3(subEntityPos.GetField("x").n,
                              subEntityPos.GetField("y").n, subEntityPos.GetField("z").n);
                          }
                        }
                      }
                    }
                  }
                }
              } else {
                VRMT_WorldConsole.LogError("Some data missing on pos/rot/scale json for an entity. Not loading this object.");
              }
            } else {
              VRMT_WorldConsole.LogError("LoadFromJSON.loadJson.objJson is missing some fields. Not loading this object.");
            }
          }

          // First pass: create, place and parent every span point and register it by its saved id.
          // A repeated id overwrites the earlier dictionary entry.
          GameObject spanPointPrefab = VRMT_GameController.me.staticStuff.spanPointPrefab;
		      SpanPointsById = new Dictionary<int, VRMT_SpanPointEntity>();
		      foreach(JSONObject spanPointContainer in loadJson.GetField("spanPoints").list) {
		        JSONObject pos = spanPointContainer.GetField("position");
		        VRMT_SpanPointEntity spanPoint = (UnityEngine.Object.Instantiate(spanPointPrefab) as GameObject).GetComponent<VRMT_SpanPointEntity>();
		        spanPoint.transform.position = new Vector3(pos.GetField("x").n, pos.GetField("y").n, pos.GetField("z").n);
		        spanPoint.transform.parent = VRMT_SpanPointEntity.SpanPointContainer;

                int newId = (int)spanPointContainer.GetField("spanPointId").n;
                spanPoint.id = newId;
                SpanPointsById[newId] = spanPoint;
                spanPoint.gameObject.layer = VRMT_Layers.SpanPointEntityNum;
		      }

		      // Second pass: every point now exists, so ids from either direction resolve.
		      foreach(JSONObject spanPointContainer in loadJson.GetField("spanPoints").list) {
		        VRMT_SpanPointEntity thisSpanPoint = SpanPointsById[(int)spanPointContainer.GetField("spanPointId").n];
		        if(spanPointContainer.HasField("next")) {
		          int targetId = (int)spanPointContainer.GetField("next").n;
		          if(SpanPointsById.ContainsKey(targetId)) {
		            thisSpanPoint.next = SpanPointsById[targetId];
                // Only the next link builds a span, using the active artpack's wall piece. The
                // prev link just sets the reference, so each joined pair gets one span, built from
                // its earlier point.
                thisSpanPoint.SetupSpan(VRMT_Artpack.ActiveArtpack.wallPiece);
                thisSpanPoint.UpdateSpan(false, false);
                thisSpanPoint.WholeSpanColliderTrans.gameObject.layer = VRMT_Layers.SpanNum;
              } else {
		            // An unknown id is logged and the link stays unset.
		            Debug.LogError("SpanPointsById missing key " + targetId);
		          }
		        }
		        if(spanPointContainer.HasField("prev")) {
		          int targetId = (int)spanPointContainer.GetField("prev").n;
		          if(SpanPointsById.ContainsKey(targetId)) {
		            thisSpanPoint.prev = SpanPointsById[targetId];
              } else {
		            Debug.LogError("SpanPointsById missing key " + targetId);
		          }
		        }
		      }
        } else {
          VRMT_WorldConsole.LogError("Save file is missing active artpack and/or entity listing! Not loading this scene!");
        }
      } else {
        // A version mismatch sets LoadDone and returns without the finish message.
        VRMT_WorldConsole.LogError("Unsupported file format version number.");
        LoadDone = true;
        return; 
      }
    } else {
      // Without formatVersion, the root is read as a flat list of entities.
      LoadFromJSON_Version1(loadJson);
    }

    LoadDone = true;
    VRMT_WorldConsole.Log("Finished loading " + VRMT_Config.SceneToLoad, null, VRMT_WorldConsole.LogType.Log);
  }

  /// <summary>
  /// Reads literal field names such as "position.x" from each entry. Only props are restored; this
  /// layout has no sub-entities, span points or environment.
  /// </summary>
  static void LoadFromJSON_Version1(JSONObject loadJson) {
    foreach (JSONObject entity in loadJson.list) {
      if (entity.HasFields(new string[] {
          "propIdx",
          "position.x", "position.y", "position.z",
          "rotation.x", "rotation.y", "rotation.z", "rotation.w",
          "scale.x", "scale.y", "scale.z"
        })) {
            Transform entityTrans = VRMT_Entity.Create((int)entity.GetField("propIdx").n,
              new Vector3(entity.GetField("position.x").n, entity.GetField("position.y").n, entity.GetField("position.z").n),
              new Quaternion(entity.GetField("rotation.x").n, entity.GetField("rotation.y").n, entity.GetField("rotation.z").n, entity.GetField("rotation.w").n));

            entityTrans.localScale = new Vector3(entity.GetField("scale.x").n, entity.GetField("scale.y").n, entity.GetField("scale.z").n);
          } else {
            Debug.LogWarning("LoadFromJSON.loadJson.objJson is missing some fields. Not loading this object.");
          }
        }
  }

  /// <summary>
  /// Returns nullJO when the key is absent or parsing yields nullJO, and LoadFromJSON treats either
  /// as nothing to load.
  /// </summary>
  static JSONObject GetLoadStringFromPlayerPrefs() {
    if (!PlayerPrefs.HasKey("scene")) {
      VRMT_WorldConsole.Log("No scene entry in playerprefs to load the scene from!", null, VRMT_WorldConsole.LogType.Log);
      return JSONObject.nullJO;
    }

    JSONObject loadJson = new JSONObject(PlayerPrefs.GetString("scene"), -2, false, false);
    if (loadJson == JSONObject.nullJO) {
      VRMT_WorldConsole.Log("No save file to load!", null, VRMT_WorldConsole.LogType.Log);
      return JSONObject.nullJO;
    }

    return loadJson;
  }

  /// <summary>
  /// Any exception from opening or reading is logged and nullJO is returned, so a missing file ends
  /// at the "Load data is null!" message.
  /// </summary>
  static JSONObject GetLoadStringFromLocalFile() {
    try {
      using (StreamReader sr = new StreamReader(VRMT_Config.SceneToLoad)) {
        JSONObject jsonObject = new JSONObject(sr.ReadToEnd(), -2, false, false);
        return jsonObject;
      }
    } catch (Exception e) {
      Debug.LogError("File problem: " + e);
    }

    return JSONObject.nullJO;
  }
}
