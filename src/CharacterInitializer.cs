/*
 * Awake decides whether this bunny object takes part in the race, loads its vehicle model and
 * look, and sets its lane on BunnyRun. When the game manager's boss number loads boss data, only
 * the player and objects named "AI Boss…" stay active; without it, only the player and "AI Bunny…"
 * objects do. The player's look comes from the saved profile, a boss's from its data asset, and a
 * regular AI's is random. Because this runs in Awake, BunnyRun.vehicleData and runningPath are set
 * before BunnyRun.Start.
 */
using UnityEngine;

public class CharacterInitializer : MonoBehaviour
{
    SO_Vehicle vehicleData;
    public GameObject model;
    public CharacterModels characterModel;
    public GameObject shadowPrefab;
    GameObject shadowObject;

    public SO_Boss bossData;

    private void Awake()
    {
        bossData = Resources.Load("Bosses/Boss" + BMR2_GameManager.Instance.GetBossNumber()) as SO_Boss;
        GetComponent<BunnyRun>().bossSO = bossData;

        // && binds before ||, so the last test reads: the name starts with "AI Boss" and boss data
        // exists.
        bool _shouldSpawnBunny =
            (!GetComponent<BunnyRun>().IsAIBunny() || //player ?
            (gameObject.name.StartsWith("AI Bunny") && bossData == null) || // regular AI Bunny ?
            (gameObject.name.StartsWith("AI Boss")) && bossData != null); // boss AI Bunny ?

        if (!_shouldSpawnBunny)
        {
            // this is not needed, deactivate it
            gameObject.SetActive(false);
        }
        // player
        else if (!GetComponent<BunnyRun>().IsAIBunny())
        {
                characterModel = Framework.SaveDataManager.CurrentProfile.BunnyVehicleID;
                LoadCharacterModel(characterModel.ToString());
                BunnyModification.Instance.ChangeGender(Framework.SaveDataManager.CurrentProfile.BunnyGenderID);
                BunnyModification.Instance.ChangeBodyDecal(Framework.SaveDataManager.CurrentProfile.BunnySkinID);
                BunnyModification.Instance.ChangeMainColor(Framework.SaveDataManager.CurrentProfile.BunnyColor);
            BunnyModification.Instance.SetBunnyAppearence();
        }
        else if (bossData != null)
        {
            // get the boss data
            characterModel = bossData.bossVehicle;
            var _newBunnyGender = bossData.bossGender;
            var _newBodyDecal = bossData.bossBodyDecal;
            var _newBodyColor = bossData.bossColor;

            // instantiate the vehicle
            LoadCharacterModel(characterModel.ToString(), bossData.bossOffsetYScale);
            BunnyModification.Instance.SetBunnyAppearenceFor(
                transform,
                null,
                _newBodyColor,
                _newBunnyGender,
                _newBodyDecal
            );

            // apply the scale
            model.transform.localScale = model.transform.localScale * bossData.bossScale.x;
        }
        else
        {
            // randomize the data for this part
            characterModel = CharacterModels.BMV2_Rabbit_Bicycle;
            // Random.Range with ints excludes the upper bound: gender index 0 or 1, decal 0..11,
            // colour 0..5.
            BunnyGender _newBunnyGender = new BunnyGender[] { BunnyGender.Male, BunnyGender.Hero }[Random.Range(0, 2)];
            BunnyBodyDecals _newBodyDecal = (BunnyBodyDecals)Random.Range(0, 12);
            BunnyColor _newBodyColor = (BunnyColor)Random.Range(0, 6);

            // instantiate the vehicle
            LoadCharacterModel(characterModel.ToString());

            //randomize the bunny body
            BunnyModification.Instance.SetBunnyAppearenceFor(
                transform,
                _newBodyColor,
                null,
                _newBunnyGender,
                _newBodyDecal
            );
        }

        if (_shouldSpawnBunny)
        {
            if (shadowPrefab != null)
            {
                shadowObject = (GameObject)Instantiate(shadowPrefab);
                shadowObject.transform.position = transform.position;
                shadowObject.GetComponent<ShadowPositioner>().SetTarget(transform);
            }
        }

        // determine the runner's running path
        if (_shouldSpawnBunny)
        {
            //regular bunnies
            if (bossData == null)
            {
                if (GetComponent<BunnyRun>().IsAIBunny())
                {
                    // Regular AI objects whose name ends in "1" take the left lane; all other AI
                    // objects take the right lane.
                    GetComponent<BunnyRun>().runningPath = (gameObject.name.EndsWith("1") ? BunnyRunningPath.Left : BunnyRunningPath.Right);
                }
                else
                {
                    GetComponent<BunnyRun>().runningPath = BunnyRunningPath.Center;
                }
            }
            //boss
            else
            {
                if (GetComponent<BunnyRun>().IsAIBunny())
                {
                    GetComponent<BunnyRun>().runningPath = BunnyRunningPath.CenterLeft;
                }
                else
                {
                    GetComponent<BunnyRun>().runningPath = BunnyRunningPath.CenterRight;
                }
            }
        }
    }

    private void LoadCharacterModel(string p_ModelName, float p_OffsetYScale = 1f)
    {
        // get the physics data
        vehicleData = Resources.Load("VehicleItems/" + characterModel) as SO_Vehicle;
        if (vehicleData != null)
        {
            GetComponent<BunnyRun>().vehicleData = vehicleData;
        }

        // get the y offset
        float _offsetY = 0.02f;

        if (vehicleData != null)
        {
            _offsetY = vehicleData.bunnyOffsetY;
        }

        // instantiate the model
        model = Instantiate(
             Resources.Load("Characters/" + p_ModelName),
             transform.position + new Vector3(0f, _offsetY * p_OffsetYScale, 0f),
             Quaternion.identity
         ) as GameObject;
        model.SetActive(true);
        model.transform.parent = transform;
        model.transform.rotation = model.transform.parent.rotation;

        Animation _idleAnim = model.GetComponentInChildren<Animation>();
        _idleAnim.Play("idle");
        // Starts idle at a random point in its clip so bunnies spawned together do not animate in
        // step.
        _idleAnim.animation["idle"].time = Random.Range(0f, _idleAnim.animation["idle"].length);
    }
}
