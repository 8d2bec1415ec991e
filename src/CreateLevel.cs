using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;


public class CreateLevel : MonoBehaviour
{
    // Track lengths indicate how many Blocks are yield to the track from this list. Take into notice
    // that World and trackLengths array there are two same values. World variable indicates World number,
    // trackLengths indicate how many Blocks are yield (how many images are seen).
    public int[] desiredTrackLengths = new int[3] { 5, 5, 8 };

    // List of track blocks in current theme
    public List<GameObject> trackBlocks;

    // List of fences in current theme
    public List<GameObject> gradeFences;

    public GameObject startBlock, endBlock;

    public GameObject carrotBackgroundPrefab;

    // Prefab to use for carrots collected
    public GameObject carrotCollect;

    public GameObject _carrotBackground;

    private BunnyCamera bunnyCamera;
    private FlyCamera flyCamera;

    // List of runners
    private List<GameObject> runners = new List<GameObject>();

    // Waypoints
    private List<GameObject> runningPath = new List<GameObject>();

    // Camera paths
    private List<GameObject> cameraPaths = new List<GameObject>();
    private List<GameObject> startCameraPaths = new List<GameObject>();
    private List<GameObject> bossCameraPaths = new List<GameObject>();

    public GameObject trafficLightsRoot;
    public GameObject greenLight, yellowLight, redLight, neutralLight;

    public GameObject challengeDialogObject;
    public UILabel challengeDialogTextLabel;
    public UILabel challengeDialogChampionNameLabel;

    private Queue<string> m_UsedQuestionsQueue = new Queue<string>();
    private bool isFlightCameraFinished;

    private void Start ()
    {
		bunnyCamera = Camera.main.GetComponent<BunnyCamera>();
		flyCamera = Camera.main.GetComponent<FlyCamera>();
		NGUITools.SetActive(challengeDialogObject, false);

        if(BMR2_GameManager.Instance.QuestionTableNumber < (int)QuestionTables.BMR2_THIRDGRADE)
        {
            Debug.LogError("CreateLevel: QuestionTableNumber vs BMR2_THIRDGRADE mismatch! " + BMR2_GameManager.Instance.QuestionTableNumber);
        }

        // Wake up data storage
        DataStorage.Instance.WakeUp();

        // Set world variables.
        SetWorld((LevelTheme)Framework.ThemeManager.CurrentTheme);
        
        // Reset question generator
        QuestionGenerator.Instance.ResetGenerator();

        if (carrotBackgroundPrefab == null) Debug.LogError("carrotBackgroundPrefab is not configured!");
        
        // Start creating level
        StartLevelCreation();

        // Get runners
        GetRunners();

        // Start running runners along the waypoints
        foreach (GameObject runner in runners)
        {
            runner.GetComponent<BunnyRun>().SetWaypoints(runningPath);
        }

        // Static batching
        GetComponent<RuntimeStaticBatching>().BatchChildren();

        // Set BunnyCamera's state
        bunnyCamera.ActivateCameraState(CameraStates.StartRoll, true);

        // Setup the initial animation.
        SetupInitialCameraAnimation();
        
        // Start tracking playing time!
        LevelStatus.Instance.StartTrackingPlayTime();
        
        GA.API.Design.NewEvent("LaunchedLevel:Map" + BMR2_GameManager.Instance.CurrentMapNumber + ":Level" + BMR2_GameManager.Instance.CurrentLevelNumber.AddLeadingZero() );
        GameManager.advertShowCount++;
    }

    void SetupInitialCameraAnimation()
    {
        // The free intro flight is used only for non-boss levels with at least one camera path;
        // boss levels use a single boss path with the challenge dialog; otherwise the countdown
        // starts at once.
        if (BMR2_GameManager.Instance.GetBossNumber() == 0 && flyCamera.enabled && cameraPaths.Count > 0)
        {
            bunnyCamera.enabled = false;
            flyCamera.StartRandomizedFlight(
				cameraPaths, 1,									// Paths to test
				startCameraPaths, 1,							// Paths to start the camera animation
				flyCamera.transform.position,					// Starting position
				flyCamera.transform.rotation);					// Starting rotation
        }
        else if (BMR2_GameManager.Instance.GetBossNumber() != 0 && bossCameraPaths.Count > 0)
        {
            EnableChallengeDialog(true);
            bunnyCamera.enabled = false;
            // Random.Range with ints excludes the upper bound, so any index up to Count-1 can be
            // chosen.
            int pathIndex = UnityEngine.Random.Range(0,bossCameraPaths.Count);
			Transform[] paths = { bossCameraPaths[pathIndex].transform };
			flyCamera.StartFlight (
				paths,											// Paths to test
				flyCamera.transform.position,					// Starting position
				flyCamera.transform.rotation,					// Starting rotation
				7f);
        }
        else
        {
            flyCamera.enabled = false;
            Framework.MenuManager.ActivateMenu("InGameMenu", false);
            StartCoroutine(ShowTrafficLights());
        }
    }

    // Enable challenge dialog.
    void EnableChallengeDialog(bool enabled)
    {
        if (enabled)
        {
            NGUITools.SetActive(challengeDialogObject, true);

            challengeDialogTextLabel.text = Framework.Localizer.Localize("LABEL_CHALLENGE_TEXT");
            challengeDialogChampionNameLabel.text = GetLocalizedBossName(BMR2_GameManager.Instance.CurrentLevelNumber);
        }
        else
        {
            NGUITools.SetActive(challengeDialogObject, false);
        }
    }

    public void Update()
    {
        // While the flight is active, a click or touch skips it; finishing and skipping take the
        // same path. FlyCamera is disabled in the same frame, so the countdown coroutine starts
        // only once.
        if (flyCamera.enabled)
        {
            if (Input.GetMouseButtonDown(0) || UICamera.touchCount > 0)
            {
                isFlightCameraFinished = true;
                GA.API.Design.NewEvent("IntroCamera:Skipped:Map" + BMR2_GameManager.Instance.CurrentMapNumber + ":Level" + BMR2_GameManager.Instance.CurrentLevelNumber.AddLeadingZero());
            }

            if (flyCamera.FlightFinished())
            {
                isFlightCameraFinished = true;
                GA.API.Design.NewEvent("IntroCamera:Finished:Map" + BMR2_GameManager.Instance.CurrentMapNumber + ":Level" + BMR2_GameManager.Instance.CurrentLevelNumber.AddLeadingZero());
            }

            if (isFlightCameraFinished)
            {
                Camera.main.GetComponent<FlyCamera>().StopFlight();
                bunnyCamera.enabled = true;
                flyCamera.enabled = false;
                Framework.MenuManager.ActivateMenu("InGameMenu", false);
                EnableChallengeDialog(false);
                StartCoroutine(ShowTrafficLights());
            }
        }
    }

    void SetWorld(LevelTheme p_LevelTheme)
    {
        // Load all prefabs from folder by theme name, folder names must be identical to world names
        var blocksFolder = Resources.LoadAll("Blocks/" + p_LevelTheme.ToString());
        GameObject[] themeBlocks = new GameObject[blocksFolder.Length];

        // Convert Unity Object unto GameObject
        for (int i = 0; i < blocksFolder.Length; i++)
        {
            themeBlocks[i] = (GameObject)blocksFolder[i];
        }

        // Add theme prefab List<GameObject>
        trackBlocks.AddRange(themeBlocks);

        // Find start and end block from added prefabs
        endBlock = trackBlocks.FirstOrDefault(x => x.name.Contains("EndBlock"));
        startBlock = trackBlocks.FirstOrDefault(x => x.name.Contains("StartBlock"));

        // Remove start and end block from prefab list so they do not found inside the list
        trackBlocks.Remove(endBlock);
        trackBlocks.Remove(startBlock);

        Camera.main.GetComponent<Skybox>().material = Resources.Load(p_LevelTheme.ToString()) as Material;

        switch ((LevelTheme)Framework.ThemeManager.CurrentTheme)
        {
            case LevelTheme.PolarHeroes:
                RenderSettings.fogColor = new Color(0.949f, 0.314f, 0.725f);
                break;
            case LevelTheme.Candyland:
                RenderSettings.fogColor = new Color(0.992f, 0.957f, 0.882f);
                break;
            default:
                break;
        }
    }

    void GetRunners()
    {
        foreach (Transform runner in GameObject.Find("GameCharacters").transform)
        {
            runners.Add(runner.gameObject);
        }
    }

    void StartLevelCreation()
    {
        cameraPaths.Clear();
        startCameraPaths.Clear();
        bossCameraPaths.Clear();

        // The global Random seed is saved here and restored at the end, so the fixed per-level
        // seed below does not leak into the rest of the game.
        int oldSeed = UnityEngine.Random.seed;

        // Seed so that the same grade and level always get the same track
        UnityEngine.Random.seed = 100000 + BMR2_GameManager.Instance.QuestionTableNumber*1000 + BMR2_GameManager.Instance.CurrentLevelNumberTotal;
        
        // Get desired track length of current theme, this must set to picked theme
        int trackLength = desiredTrackLengths[Framework.ThemeManager.CurrentTheme - (int)LevelTheme.Candyland];
        
        // Array about random indexes which decide actual track length to Unity3D world and blocks order
        // This is the array of prefab indexes.
        int[] indexList = new int[trackLength];

        // Fill indexList with random ints
        for (int i = 0; i < trackLength; i++)
        {
            // Block indexes are drawn while the fixed seed is active, so the block order repeats
            // for the same grade and level. Example: table 3, level total 12 gives seed 103012.
            // Only entries 1 to trackLength-2 are read; entry 0 and the last are still drawn,
            // which keeps the sequence stable.
            indexList[i] = UnityEngine.Random.Range(0, trackBlocks.Count);
        }
        
        // This will hold the latest object "end" position,
        // which will be used in setting up next objects position.
        Transform lastEnd = null;

        // Reseeding from the clock before fences are decided makes the questions and the later
        // random camera picks vary between plays while the track layout stays fixed. The cast
        // keeps only the low 32 bits of the ticks.
        UnityEngine.Random.seed = (int)DateTime.Now.Ticks;

        // Pick the fence prefab matching the current game
        GameObject gradeFence = gradeFences[0];
        foreach (GameObject fence in gradeFences)
        {
            if (fence.name.EndsWith(BMR2_GameManager.Instance.GetGameID()))
            {
                gradeFence = fence;
            }
        }

        // A track needs at least two pieces for both a start and an end block; with a length of 1
        // only the start block is placed.
        for (int i = 0; i < trackLength; ++i)
        {
            // This is the actual index of *track* we'll use as prefab
            int index = -2;              
            GameObject selectedBlock = null;

            // 1st item index
            // We want a start track, so force this index to -1
            if (i == 0)
            {
                index = -1;
                selectedBlock = Instantiate(startBlock) as GameObject;
            }
            // Definitely not 1st track, check if it's the last item.
            else if (i + 1 < trackLength)
            {
                // Not last item, use the next index from indexList
                index = indexList[i];
                selectedBlock = Instantiate(trackBlocks[index]) as GameObject;
            }
            else
            {
                // This is the last item. Use index that is beyond our prefab index
                index = trackBlocks.Count;
                selectedBlock = Instantiate(endBlock) as GameObject;
            }

            selectedBlock.name = "Block0" + i;


            // Set parent (holder)
            selectedBlock.transform.parent = transform;

            // Set the position. The first one goes to the holder's position.
            if (i == 0)
            {
                selectedBlock.transform.position = transform.position;
            }
            else
            {
                // Doing this so that "start" and "end" objects sync up.
                Vector3 offset = selectedBlock.transform.FindChild("Start").position - selectedBlock.transform.position;
                selectedBlock.transform.position = lastEnd.transform.position - offset;
            }

            // Add needed components -- these being the runner waypoints and the fences
            foreach (Transform child in selectedBlock.transform.GetComponentInChildren<Transform>())
            {
                // Get the "End" object position to be used on next set of fences
                if (child.name == "End")
                {
                    lastEnd = child;
                }

                #region Waypoints
                if (child.name == "Waypoints")
                {
                    List<GameObject> tempList = new List<GameObject>();

                    foreach (Transform waypoint in child)
                    {
                        // Add a game objects to list
                        tempList.Add(waypoint.gameObject);

                        // Set the gameobject name to parent name and waypoint name
                        // these are unique names we'll be using
                        waypoint.name = waypoint.parent.name + ":WP:" + waypoint.name;
                    }

                    // Order the list
                    // And add the ordered list to the track
                    List<GameObject> orderedList = tempList.OrderBy(x => x.name).ToList();

                    // Exclude fence waypoints so that bunny surfs straight across the fence
                    orderedList.RemoveAll(x => x.GetComponent<Waypoint>().waypointState == WaypointState.Fence);

                    // Add ordered list to runningpath
                    runningPath.AddRange(orderedList);
                }
                #endregion

                #region Fences
                if (child.name == "Fences")
                {
                    List<Transform> transformList = new List<Transform>();

                    // List of old game objects positions to be destroyed after new one's created
                    List<Transform> tempFences = new List<Transform>();

                    foreach (Transform fenceGroup in child)
                    {
                        // Each placeholder fence group is replaced by a copy of the grade fence at
                        // the same pose. The copy must contain children named "Fence01",
                        // "Fence02", … matching every child of the placeholder.
                        GameObject newFence = Instantiate(gradeFence, fenceGroup.position, fenceGroup.rotation) as GameObject;
                        transformList.Add(newFence.transform);
                        tempFences.Add(fenceGroup);
                    }

                    // Assign transforms to new fences
                    for (int x = 0; x < transformList.Count; x++)
                    {
                        for (int y = 0; y < tempFences[x].childCount; y++)
                        {

                            // Set fences to contain fence script from grade fence which
                            // made fences to contain grade level related fence meshes
                            Fence newFenceScript = transformList[x].FindChild("Fence0" + (y + 1)).GetComponent<Fence>();
                            Fence originalFenceScript = tempFences[x].FindChild("Fence0" + (y + 1)).GetComponent<Fence>();

                            newFenceScript.waypoint = originalFenceScript.waypoint;
                        }

                        // Change name and parent for new fences, then destroy old fences.
                        transformList[x].name = tempFences[x].name;
                        transformList[x].parent = tempFences[x].parent;

                        // DestroyImmediate is needed so the old group is gone before the copies
                        // are sorted and renamed; a deferred Destroy would leave both groups under
                        // the same parent for this frame.
                        DestroyImmediate(tempFences[x].gameObject);
                    }

                    // Sort fence list correctly, then decide what questions to ask from player
                    // and what Meshes fences will have
                    transformList = transformList.OrderBy(x => x.name).ToList();

                    // Decide how many fences there is and question to be asked from player.
                    foreach (Transform part in transformList)
                    {
                        // Temporary list of game objects, used in this foreach loop. List is used to
                        // assign little bit different value to every fence.
                        List<GameObject> fenceList = new List<GameObject>();

                        foreach (Transform subpart in part)
                        {
                            if (subpart.name.Contains("Fence"))
                            {
                                fenceList.Add(subpart.gameObject);
                            }
                        }

                        // If there is instantiated fences to be decided then call DecideFences function
                        DecideFences(fenceList);
                    }

                }
                #endregion

                #region Carrots
                if (child.name == "Carrots")
                {
                    List<Transform> carrotList = new List<Transform>();

                    foreach (Transform carrot in child)
                    {
                        carrotList.Add(carrot);
                    }

                    foreach (Transform carrot in carrotList)
                    {
                        // Spawn carrot
                        GameObject newCarrot = Instantiate(carrotCollect, carrot.position + new Vector3(0f, 1.5f, 0f), Quaternion.Euler(-90f, 0f, 0f)) as GameObject;
                        newCarrot.transform.parent = carrot.parent;

                        // Spawn carrot background
                        if (carrotBackgroundPrefab != null)
                        {
                            // Only the last background is kept in _carrotBackground; each carrot
                            // holds its own through CarrotCollect.
                            _carrotBackground = Instantiate(carrotBackgroundPrefab, carrot.position + new Vector3(0f, 1.5f, -0.15f), Quaternion.Euler(0f, 0f, 0f)) as GameObject;
                            newCarrot.GetComponent<CarrotCollect>().carrotBackground = _carrotBackground;
                        }
                    }
                }
                #endregion

                #region Camera Move Paths
                if (child.name.StartsWith("CameraPath"))
                {
                    // Renamed after the block index so the start block's path is "CameraPath-1".
                    child.gameObject.name = "CameraPath" + index;
                    cameraPaths.Add(child.gameObject);
                }
                if (child.name.StartsWith("StartCameraPath"))
                {
                    startCameraPaths.Add(child.gameObject);
                }
                if (child.name.StartsWith("BossCameraPath"))
                {
                    bossCameraPaths.Add(child.gameObject);
                }
                #endregion
            }
        }

        UnityEngine.Random.seed = oldSeed;
    }

    /// <summary>
    /// Draws a question for one fence group and gives each fence one of the three answers. More
    /// than three fences in a group would throw.
    /// </summary>
    void DecideFences(List<GameObject> p_Fences)
    {

        int tries = 0;
        MultipleChoiceQuestion mcQuestion = null;

        // Try until we get fresh question...
        while (mcQuestion == null)
        {
            mcQuestion = QuestionGenerator.Instance.GenerateQuestion(BMR2_GameManager.Instance.CurrentLevelNumber, BMR2_GameManager.Instance.QuestionTableNumber);
            if (mcQuestion != null && m_UsedQuestionsQueue.Contains(mcQuestion.GetQuestion()))
            {
                if (tries >= 100)
                {
                    // Giving up...
                    break;
                }
                else
                {
                    mcQuestion = null;
                    tries += 1;
                }
            }
        }

        List<Answer> multipleChoiceAnswers = new List<Answer>();

        // Add answers to a list
        multipleChoiceAnswers.Add(mcQuestion.GetAnswer1());
        multipleChoiceAnswers.Add(mcQuestion.GetAnswer2());
        multipleChoiceAnswers.Add(mcQuestion.GetAnswer3());

        // Initialize fences
        for (int i = 0; i < p_Fences.Count; i++)
        {
            p_Fences[i].GetComponent<Fence>().InitializeFence(multipleChoiceAnswers[i]);
        }

        LevelStatus.Instance.AddQuestionAndFence(mcQuestion, p_Fences[0].transform.parent.gameObject);

        m_UsedQuestionsQueue.Enqueue(mcQuestion.GetQuestion());

        // The queue holds at most two recent questions, so a question can come back after two
        // others.
        if (m_UsedQuestionsQueue.Count >= 3) m_UsedQuestionsQueue.Dequeue();
    }

    IEnumerator ShowTrafficLights()
    {
        NGUITools.SetActive(trafficLightsRoot, true);

        NGUITools.SetActive(neutralLight, true);
        NGUITools.SetActive(redLight, true);
        NGUITools.SetActive(yellowLight, true);
        NGUITools.SetActive(greenLight, true);

        // A zero wait still yields, so the lights show for one frame before being switched off.
        yield return new WaitForSeconds(0.0f);

        NGUITools.SetActive(redLight, false);
        NGUITools.SetActive(yellowLight, false);
        NGUITools.SetActive(greenLight, false);

        UITweener trafficLightsInTween = TweenPosition.Begin(trafficLightsRoot, 0.5f, new Vector3(0f, 425f, 0f));
        trafficLightsInTween.method = UITweener.Method.EaseIn;
        trafficLightsInTween.delay = 0f;

        yield return new WaitForSeconds(1.5f);

        Framework.SoundManager.Play("CountdownLow");

        NGUITools.SetActive(neutralLight, false);
        NGUITools.SetActive(redLight, true);

        yield return new WaitForSeconds(1f);

        Framework.SoundManager.Play("CountdownLow");

        NGUITools.SetActive(redLight, false);
        NGUITools.SetActive(yellowLight, true);

        yield return new WaitForSeconds(1f);

        Framework.SoundManager.Play("CountdownHigh");

        NGUITools.SetActive(yellowLight, false);
        NGUITools.SetActive(greenLight, true);

        yield return new WaitForSeconds(1f);


        // Runners start only after the green light has been shown for a second.
        UITweener trafficLightsOutTween = TweenPosition.Begin(trafficLightsRoot, 0.5f, new Vector3(0f, 1500f, 0f));
        trafficLightsOutTween.method = UITweener.Method.EaseOut;
        trafficLightsOutTween.delay = 0f;

        foreach (var runner in runners)
        {
            runner.GetComponent<BunnyRun>().StartRunning(null);
        }
    }
    
    public string GetLocalizedBossName(int p_LevelNumber)
    {
        // Boss names are looked up per level number, e.g. level 7 reads "LABEL_BOSS_NAME_7".
        return Framework.Localizer.Localize("LABEL_BOSS_NAME_" + p_LevelNumber);
    }
    
}
