/*
 * Builds the player for the gameplay scene at start. It picks a character, creates that
 * character's ritual and character objects, and copies scene references and input settings into
 * static GameUtilities fields that other gameplay code reads. RoadConfig and CurvePreset are plain
 * serializable data holders. OnDestroy clears those statics so they don't outlive the scene.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RoadConfig
{
    public Vector3[] scalePreset;

    public Vector3 scale;
    public Vector2 tiling;
    public float tilt;

    public Vector3 offset;
    public float speedFactor = 1.0f;
    public CurvePreset[] curvePresets;
}

[System.Serializable]
public class CurvePreset
{
    public float[] curve;
}

public class GameplayLoader : MonoBehaviour
{
    public GameplayCustomization customizationHandler;

    public List<int> customizationSettings;
    private GameObject playerObject;

    public GameObject starsContainer;
    public GameObject movingObstacleContainer;
    public GameObject fixedObstacleContainer;
    public GameObject roadContainer;

    public Transform roadLeft;
    public Transform roadRight;

    public MoveChilds moveScript;

    public GameObject mainCamera;

    public Transform ritualContainer;

    public CharacterListAsset charList;

    void Start()
    {
        // A "forcecharacter" value overrides the saved "selectedchar" index, and either one must
        // be a valid index into charList.
        var character = charList.charList[LoadSceneHelper.Instance.KeyExists("forcecharacter") ? (int)LoadSceneHelper.Instance.GetData("forcecharacter", 0) : PlayerPrefsSerializer.GetInt("selectedchar", 0)];
        // Removing the key makes the override apply to this load only.
        LoadSceneHelper.Instance.Remove("forcecharacter");
        character.InstantiateRitual().transform.SetParent(ritualContainer, false);
        playerObject = character.InstantiateCharacter();
        playerObject.name = "PlayerWrapper";
        playerObject.transform.position = Vector3.zero;
        // From here playerObject is the inner "PlayerCharacter" child, not the wrapper placed at
        // the origin, and that child is what GameUtilities receives.
        playerObject = playerObject.transform.FindChild("PlayerCharacter").gameObject;
        customizationHandler.playerChar = character;
        customizationHandler.customizationSettings = customizationSettings;
        InitGameplayUtilities();

        GameUtilities.playerCharacter = character.internalName;

        charList = null; // Destroy
        // This must follow InitGameplayUtilities, which fills the mainCamera and roadContainer
        // statics read here. After it, the camera's parent moves with the road.
        GameUtilities.mainCamera.transform.parent.SetParent(GameUtilities.roadContainer.transform);
    }

    private void InitGameplayUtilities()
    {
        GameUtilities.playerObject = playerObject;
        GameUtilities.starsContainer = starsContainer;
        GameUtilities.movingObstacleContainer = movingObstacleContainer;
        GameUtilities.fixedObstacleContainer = fixedObstacleContainer;
        GameUtilities.roadContainer = roadContainer;
        GameUtilities.roadLeft = roadLeft;
        GameUtilities.roadRight = roadRight;
        GameUtilities.moveScript = moveScript;
        GameUtilities.mainCamera = mainCamera;

        // Missing keys give a sync offset of 0, a sensitivity of 0.8 and pressure touch enabled.
        GameUtilities.globalSyncOffset = PlayerPrefs.GetFloat("globalSyncOffset");
		GameUtilities.pressureSensitivity = PlayerPrefs.GetFloat("pressureSensitivity", 0.8f);
		GameUtilities.pressureTouchEnabled = PlayerPrefs.GetInt("pressureEnabled", 1) == 1;
	}

    public void OnDestroy()
    {
        GameUtilities.ClearAll();
    }
}
