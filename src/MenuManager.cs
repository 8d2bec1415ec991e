using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages displaying (showing and hiding) menus.
/// </summary>
public partial class MenuManager : IMenuManager
{
    #region Singleton

    // Static singleton property
    internal static MenuManager Instance;

    #endregion

    #region Public Variables

    // Screen shown during menu transitions
    [HideInInspector]
    public GameObject menuTransitionScreen;

    #endregion

    #region Private Variables

    /// <summary>
    /// Set when the app pauses during the parental gate; the gate wait loop checks it each frame
    /// and stops waiting once it is true.
    /// </summary>
    private bool pausedWhileUnlockingParents = false;

    private GameObject currentDialog = null;

    private bool isParentResult = false;

    private string activeMenu;
    private string startWithMenu;
    private bool startWithLastActive = false;
    private object[] startWithParams;
    private float menuFadeTime = 0.25f;

    // Registry of all menus in the game.
    private Dictionary<string, SO_Menu> menus = new Dictionary<string, SO_Menu>();

    // Queue of dialogs waiting to be shown
    Queue dialogQueue = new Queue();

    // Store menus for returning by the back button
    Stack<string> menuStack = new Stack<string>();

    protected bool use3DCharacter = false;

    /// <summary>
    /// Last visibility chosen by ShowHide3DBunny, restored after dialogs and the parental gate hide
    /// the character.
    /// </summary>
    private bool isCharacterVisible = false;
    private GameObject charactersRootRef = null;
    /// <summary>
    /// The "Characters" lookup is cached after the first successful find, so later calls skip the
    /// scene search until the object is destroyed.
    /// </summary>
    private GameObject GetCharactersRoot() 
    {
        if (charactersRootRef == null)
        {
            charactersRootRef = GameObject.Find("Characters");
        }
        return charactersRootRef;
    }

    protected Transform gui2DRoot;
    protected Transform interactiveMenusRoot;
    protected Transform nonInteractiveMenusRoot;

    #endregion

    public GameObject CurrentDialog { get { return currentDialog; } set { currentDialog = value; } }

    public bool IsParentResult { get { return isParentResult; } set { isParentResult = value; } }

    public override string ActiveMenu { get { return this.activeMenu;  } set { activeMenu = value; } }

    public override string PeekLastActiveMenu
    {
        get
        {
            return this.menuStack.Count > 0 ? this.menuStack.Peek() : null;
        }
    }

    public override string StartWithMenu { get { return this.startWithMenu; } set { startWithMenu = value; } }
    public override bool StartWithLastActive { get { return startWithLastActive; } set { startWithLastActive = value; } }
    public override object[] StartWithParams { get { return startWithParams; } set { startWithParams = value; } }
    public override Vector3 GUIScale { get { return gui2DRoot != null ? gui2DRoot.localScale : Vector3.zero; } }
    public bool IsParentalGateActive { get; private set; }

    /// <summary>
    /// Returns early, leaving every menu untouched, when the 2D GUI roots are not in the scene.
    /// </summary>
    public virtual void Initialise(bool p_use3DCharacter = false)
    {
        if (!FindMenuRoots())
        {
            // Scene is not loaded if interactive or noninteractive roots
            // cannot be found in the current scene.
            return;
        }

        this.use3DCharacter = p_use3DCharacter;

        //Load menus only once per game
        if (this.menus.Count == 0)
        {
            // Set up cache of all menus using the registry ScriptableObject 
            UnityEngine.Object[] menuScriptableObjects = Resources.LoadAll("MenusBase");

            foreach (SO_Menu menu in menuScriptableObjects)
            {
                this.menus.Add(menu.menuName, menu);
            }

            // Menus from "Menus" replace "MenusBase" entries with the same menuName, so a game can
            // override a base menu by reusing its name.
            menuScriptableObjects = Resources.LoadAll("Menus");

            foreach (SO_Menu menu in menuScriptableObjects)
            {
                if (!this.menus.ContainsKey(menu.menuName))
                {
                    this.menus.Add(menu.menuName, menu);
                }
                else
                {
                    this.menus[menu.menuName] = menu;
                }
            }

            this.menuTransitionScreen = FindMenuGameObject("MenuTransitionScreen", true);

            if (!this.menuTransitionScreen)
            {
                Debug.LogWarning("MenuManager.MenuTransition(): Could not found MenuTransitionScreen game object.");
            }
        }


        // Iterate all menus to disable each
        foreach (string menuName in this.menus.Keys)
        {
            GameObject menuObject = FindMenuGameObject(menuName, true);

            if (menuObject != null)
            {
                NGUITools.SetActive(menuObject, false);
            }
        }

        // Activate either the menu specified with Start()
        if (this.StartWithMenu != null)
        {
            if (this.StartWithParams != null)
            {
                this.ActivateMenu(this.StartWithMenu, false, this.StartWithParams);
            }
            else
            {
                this.ActivateMenu(this.StartWithMenu, false);
            }
        }
        // Or the menu that is at the top of the menu stack.
        else if (this.StartWithLastActive)
        {
            // The flag is one-shot: it is cleared before use so the next Initialise does not pop
            // the stack again.
            this.StartWithLastActive = false;

            if (this.menuStack.Count > 0)
            {
                // The popped name is pushed back only if the outgoing active menu is recorded on
                // deactivation.
                this.ActivateMenu(this.menuStack.Pop(), false);
            }
            else
            {
                Debug.LogError("Cannot pop last active menu from empty stack!");
            }
        }
    }

    /// <summary>
    /// Returns false only when neither GUI root name exists; missing Interactive or NonInteractive
    /// children are logged but still count as found.
    /// </summary>
    private bool FindMenuRoots()
    {
        // Get root menu object. First try normal run time name, when the scene object
        // is dynamically generated for the combined scene.
        GameObject sceneNameRoot = GameObject.Find("2D GUI");

        // Scene was not found, try with the -prefixed name, when the scene object is
        // under the Scenes-prefabs-container, instantiated by levelmanager (from inside the build)
        if (sceneNameRoot == null)
        {
            sceneNameRoot = GameObject.Find("2D GUI In Game");

            if (sceneNameRoot == null)
            {
                // Complain if scene still was not found
                Debug.LogError("2D GUI root not found in scene!");
                Destroy(this.gameObject);
                return false;
            }
        }


        // Find different menu roots, can be null

        if (sceneNameRoot != null)
        {
            this.gui2DRoot = sceneNameRoot.transform;

            this.interactiveMenusRoot = gui2DRoot.FindChildRecursive("Interactive");
            this.nonInteractiveMenusRoot = gui2DRoot.FindChildRecursive("NonInteractive");
        }

        if (this.interactiveMenusRoot == null || this.nonInteractiveMenusRoot == null)
        {
            Debug.LogError("Interactive OR NonInteractive menu root not found in scene.");
        }

        // Everything found
        return true;
    }

    /// <summary>
    /// The Escape key is Android's back button; an open dialog takes it before the active menu
    /// does.
    /// </summary>
    protected void LateUpdate()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (this.currentDialog != null)
            {
                this.currentDialog.GetComponent<Dialog>().Close();
            }
            else
            {
                GameObject activeMenuObject = FindMenuGameObject(this.activeMenu);

                if (activeMenuObject != null) activeMenuObject.GetComponent<IMenu>().OnBackButtonClicked();
                else Debug.LogError("Error: Couldn't find active menu '" + this.activeMenu + "'");
            }
        }
    }

    /// <summary>
    /// Activates the menu given as a parameter.
    /// </summary>
    /// <param name="p_menuName"> Name of the menu to show. </param>
    public override void ActivateMenu(string p_menuName, bool p_activateFadeInOut, object[] p_Params, bool p_allowPushingPreviousToStack = true)
    {
        Debug.Log("Activating menu " + p_menuName);

        // If the menu has not been registered we cannot activate it, but we can continue execution without errors
        if (!this.menus.ContainsKey(p_menuName))
        {
            Debug.LogError("Menu " + p_menuName + " has not been registered! Check that SO_Menu object with the same name exists in the project.");
            return;
        }

        if(p_activateFadeInOut)
        {
            //if there is a different menu visible which is set to hide the 3D bunny but this menu wants to show it we may need to do a fade here
            this.StartCoroutine(FadeInMenuTransition());
        }

        GameObject menuObject = this.FindMenuGameObject(p_menuName);

        if (!menuObject)
        {
            Debug.LogError("Could not find menu object " + p_menuName + " in the scene");
            return;
        }

        // Only pop given menu if it's not already the top of the stack
        if (this.ActiveMenu != null && this.ActiveMenu != string.Empty)
        {
            DeactivateMenu(this.ActiveMenu, p_allowPushingPreviousToStack && !menus[ActiveMenu].doNotRecordAsLastActiveMenu);
        }

        NGUITools.SetActive(menuObject, true);

		// Entering MainMenu discards any profile changes made while saving was locked, restoring
		// the snapshot taken by LockProfileSaving.
		if (p_menuName == "MainMenu" && SaveDataManager.Instance != null)
		{
			if (SaveDataManager.Instance.UnlockProfileSaving(false))
			{
				Debug.LogWarning("Warning: profile saving was still locked in MainMenu.");
			}
		}

        // enable 3d character if this menu does not disable it
        ShowHide3DBunny(p_menuName);

        // ActiveMenu is set before InitialiseMenu so the menu's Initialise already sees itself as
        // active.
        this.ActiveMenu = p_menuName;

        this.InitialiseMenu(menuObject, p_Params);



        if(p_activateFadeInOut)
        {
            //if there is a different menu visible which is set to hide the 3D bunny but this menu wants to show it we may need to do a fade here
            FadeOutMenuTransition();
        }

        string stackString = string.Empty;
        string[] tempStack = this.menuStack.ToArray();
        foreach (string str in tempStack)
        {
            stackString += str + " ";
        }
        Debug.LogFormat("Menu stack: {0}", stackString);
    }

    /// <summary>
    /// Goes back to the top of the back stack; the outgoing menu is never pushed, so repeated calls
    /// walk further back.
    /// </summary>
    public override void ActivateLastMenu(bool p_activateFadeInOut, object[] p_Params)
    {
        // An empty stack gets a fallback entry, InGameMenu if the scene has it and MainMenu
        // otherwise, so the Pop below has something to take.
        if (PeekLastActiveMenu == null)
        {
            Debug.LogError("There are no menus in LastActiveMenu stack, unable to activate!");

            this.menuStack.Push(FindMenuGameObject("InGameMenu", true) != null ? "InGameMenu" : "MainMenu");
        }

        // Entries equal to the current menu are skipped, so going back re-activates the same screen
        // only when the last entry left is that screen.
        while (this.menuStack.Count > 1 && PeekLastActiveMenu == Framework.MenuManager.ActiveMenu)
        {
            this.menuStack.Pop();
        }

        string nextMenu = this.menuStack.Pop();

        Debug.Log("Activating menu " + nextMenu);

        // If the menu has not been registered we cannot activate it, but we can continue execution without errors
        if (!this.menus.ContainsKey(nextMenu))
        {
            Debug.LogError("Menu " + nextMenu + " has not been registered! Check that SO_Menu object with the same name exists in the project.");
            return;
        }

        if(p_activateFadeInOut)
        {
            //if there is a different menu visible which is set to hide the 3D bunny but this menu wants to show it we may need to do a fade here
            this.StartCoroutine(FadeInMenuTransition());
        }

        GameObject menuObject = this.FindMenuGameObject(nextMenu);

        // A missing scene object falls back to InGameMenu or MainMenu, while ActiveMenu still
        // takes the popped name.
        if (!menuObject)
        {
            Debug.LogError("Could not find menu object " + nextMenu + " in the scene");
            menuObject = FindMenuGameObject(FindMenuGameObject("InGameMenu", true) != null ? "InGameMenu" : "MainMenu", true);
        }

        // False keeps the menu being left off the stack, so going back does not push it again.
        DeactivateMenu(this.ActiveMenu, false);

        NGUITools.SetActive(menuObject, true);

		if (nextMenu == "MainMenu" && SaveDataManager.Instance != null)
		{
			// Failsafe: Loading of profile data stays locked if player returns to main menu without 
			// passing the parent lock after new bunny creation.
			if (SaveDataManager.Instance.UnlockProfileSaving(false))
			{
				Debug.LogWarning("Warning: profile saving was still locked in MainMenu.");
			}
		}

		// enable 3d character if this menu does not disable it
        ShowHide3DBunny(nextMenu);

        this.ActiveMenu = nextMenu;

        this.InitialiseMenu(menuObject, p_Params);



        if (p_activateFadeInOut)
        {
            //if there is a different menu visible which is set to hide the 3D bunny but this menu wants to show it we may need to do a fade here
            FadeOutMenuTransition();
        }

        string stackString = string.Empty;
        string[] tempStack = this.menuStack.ToArray();
        foreach (string str in tempStack)
        {
            stackString += str + " ";
        }
        Debug.LogFormat("Menu stack: {0}", stackString);
    }

    public override void ActivateMenuWithParentalGate(string p_menuName)
    {
        this.StartCoroutine(this.ActivateMenuWithParentalGateRoutine(p_menuName));
    }

    public override void DeactivateMenu(string p_menuName)
    {
        if (p_menuName != null)
        {
            var menuObject = this.FindMenuGameObject(p_menuName);
            NGUITools.SetActive(menuObject, false);

            // Now add the previously active menu to the top of stack
            if (!this.menus[p_menuName].doNotRecordAsLastActiveMenu)
            {
                this.menuStack.Push(p_menuName);
            }
        }
    }

    public override void DeactivateMenu(string p_menuName, bool p_recordAsLastActive)
    {
        if (p_menuName != null)
        {
            var menuObject = this.FindMenuGameObject(p_menuName);
            NGUITools.SetActive(menuObject, false);

            // Now add the previously active menu to the top of stack
            if (p_recordAsLastActive)
            {
                this.menuStack.Push(p_menuName);
            }
        }
    }

    public override void ClearMenuStack()
    {
        this.menuStack.Clear();
    }

    public override void PushToMenuStack(string p_menuName)
    {
        Debug.LogWarning("Pushing " + p_menuName + " to menu stack");
        this.menuStack.Push(p_menuName);
    }

    /// <summary>
    /// Pop-ups are shown over the active menu without touching ActiveMenu or the back stack.
    /// </summary>
    public override void TogglePopup(string p_menuName, bool p_show, object[] p_params = null)
    {
        var menu = this.FindMenuGameObject(p_menuName);
        NGUITools.SetActive(menu, p_show);

        if (p_show)
        {
            // Show 3d character after popup in case it was hidden by the previous menu
            this.ShowHide3DBunny(p_menuName);
            this.InitialiseMenu(menu, p_params);
        }
        else
        {
            // Restore 3d character visibility of the active menu
            this.ShowHide3DBunny(this.ActiveMenu);
        }
    }

    /// <summary>
    /// Coroutine, currently to be called from ActivateMenu.
    /// Fades in the menu transition screen.
    /// </summary>
    private IEnumerator FadeInMenuTransition()
    {
        if (!this.menuTransitionScreen)
        {
            this.menuTransitionScreen = FindMenuGameObject("MenuTransitionScreen", true);
        }

        if (this.menuTransitionScreen)
        {
            NGUITools.SetActive(this.menuTransitionScreen, true);

            //kick off the tweener to fade in the transition screen
            TweenAlpha tween = TweenAlpha.Begin(this.menuTransitionScreen, menuFadeTime, 1.0f);

            // Waits until the sprite alpha reaches 1, i.e. about menuFadeTime (0.25 s) after the
            // tween starts, or until a fade-out takes the tween over.
            while (tween.to == 1.0f && this.menuTransitionScreen.GetComponent<UISprite>().alpha < 1)
            {
                yield return null;
            }
        }

        yield break;
    }

    private void FadeOutMenuTransition()
    {
        if (this.menuTransitionScreen)
        {
            TweenAlpha.Begin(this.menuTransitionScreen, menuFadeTime, 0.0f);
        }
    }

    /// <summary>
    /// The menu active at the start is remembered so a failed or closed gate returns to it.
    /// </summary>
    private IEnumerator ActivateMenuWithParentalGateRoutine(string p_menuName)
    {
        string _currentMenu = this.ActiveMenu;

        GameObject menuGO = FindMenuGameObject(p_menuName, true);

        if (!menuGO)
        {
            Debug.LogError("Could not find menu object " + p_menuName + " in the scene");
            yield break;
        }

        // Show parental gate dialog
        IEnumerator routine = ShowParentalGateRoutine();

        // The inner routine is stepped by hand so this coroutine waits until the gate dialog
        // closes before reading isParentResult.
        while (routine.MoveNext())
        {
            yield return routine.Current;
        }

        // Show menu or previous depending on the parental gate result
        if (this.isParentResult)
        {
            this.ActivateMenu(p_menuName, false);
        }
        else
        {
            // Return to same menu...
            this.ActivateMenu(_currentMenu, false);

            this.pausedWhileUnlockingParents = false;
        }
    }

    // Initializes the Menu, and fills it with the right content using the components attached to the SO_Menu it's linked with
    private void InitialiseMenu(GameObject p_MenuGO, object[] p_Params = null)
    {
        if (p_MenuGO.GetComponent<IMenu>() != null)
        {
            p_MenuGO.GetComponent<IMenu>().Initialise(p_Params);
        }
        else if (!this.menus[p_MenuGO.name].IsDummyMenu)
        {
            Debug.LogWarning("MenuManager: game object is missing a menu component: " + p_MenuGO, p_MenuGO);
        }
    }

    // Finds a game object in both interactive and noninteractive inactive children.
    public override GameObject FindMenuGameObject(string p_Name, bool p_ShowError = true)
    {
        foreach (Transform trans in this.interactiveMenusRoot.transform)
        {
            if (trans.gameObject.name == p_Name)
            {
                return trans.gameObject;
            }
        }


        foreach (Transform trans in this.nonInteractiveMenusRoot.transform)
        {
            if (trans.gameObject.name == p_Name)
            {
                return trans.gameObject;
            }
        }

        return null;
    }

    // Finds a component 
    public override T FindMenuComponent<T>(bool p_ShowError = true)
    {
        // The menu game object must be named exactly like the component type T.
        GameObject menuGameObject = FindMenuGameObject(typeof(T).Name, p_ShowError);
        return menuGameObject.GetComponent<T>();
    }

    void OnApplicationPause()
    {
    }

    // Show or hide 3d character based on selected menu setting. Optionally can be delayed and animated.
    public override void ShowHide3DBunny(string p_menuName, float delay = 0f, bool? customShow = null)
    {
        if (!use3DCharacter)
        {
            return;
        }

        Vector3 position = this.menus[p_menuName].bunnyPosition;
        Vector3 rotation = this.menus[p_menuName].bunnyRotation;
        Vector3 scale = this.menus[p_menuName].bunnyScale;

        bool show;
        if (customShow.HasValue)
        {
            show = (bool)customShow;
        }
        else
        {
            show = this.menus[p_menuName].show3DBunny;
        }

        CharacterAnimState animationState = this.menus[p_menuName].animationState;
        string animationMessage = this.menus[p_menuName].animationMessage;

        if (show)
        {
            this.StartCoroutine(Show3DCharacterWithDelay(delay, animationState, animationMessage));

            // Set custom PRS values for the character
            this.ApplyCharacterPRSValues(position, rotation, scale);
        }
        else
        {
            this.StartCoroutine(Hide3DCharacter());
        }

        // Recorded immediately, before a delayed show has happened, so dialogs restore the
        // intended state.
        this.isCharacterVisible = show;
    }

    private void ApplyCharacterPRSValues(Vector3 characterPosition, Vector3 characterRotation, Vector3 characterScale)
    {
        GameObject bunnyRoot = this.GetCharactersRoot();

        if (!bunnyRoot)
        {
            Debug.LogWarning("You are trying to apply PRS values to the character but the character is disabled or can not be found.");
        }
        else
        {
            bunnyRoot.transform.position = characterPosition;
            bunnyRoot.transform.rotation = Quaternion.Euler(characterRotation);
            bunnyRoot.transform.localScale = characterScale;
        }
    }

    // Hide routine for the 3D character
    private IEnumerator Hide3DCharacter()
    {
        GameObject character = this.GetCharactersRoot();

        if (character != null)
        {
            foreach (Transform child in character.transform)
            {
                child.gameObject.SetActive(false);
            }
        }

        yield break;
    }

    // Show routine for the 3D character
    private IEnumerator Show3DCharacterWithDelay(float p_Delay, CharacterAnimState p_animState, string p_animMessage)
    {
        if (p_Delay > 0)
        {
            yield return new WaitForSeconds(p_Delay);
        }

        GameObject character = this.GetCharactersRoot();

        if (character != null)
        {
            foreach (Transform child in character.transform)
            {
                child.gameObject.SetActive(true);

                var _controller = child.GetComponent<CharacterAnimController>();

                if (_controller != null)
                {
                    _controller.SetAnimation(p_animState, p_animMessage);
                }
            }

            GameManager.Instance.UpdateBunnyAppearance();
        }
    }

    /// <summary>
    /// Hiding leaves isCharacterVisible untouched; showing only restores the character if the
    /// current menu wants it visible, so false then true returns to the menu's setting.
    /// </summary>
    private void SetTemporary3DCharacterVisibility(bool p_visible)
    {
        if (!this.use3DCharacter)
        {
            return;
        }

        // Hide or restore the previously set 3D character visibility settings if applicable
        GameObject character = this.GetCharactersRoot();

        if (character != null)
        {
            if (p_visible == false)
            {
                //Immediately hides bunny
                foreach (Transform child in character.transform)
                {
                    child.gameObject.SetActive(false);
                }
            }
            else if (this.isCharacterVisible)
            {
                //Immediately show bunny
                foreach (Transform child in character.transform)
                {
                    child.gameObject.SetActive(true);
                }
                GameManager.Instance.UpdateBunnyAppearance();
            }
        }
    }

    public override bool IsCharacterVisible()
    {
        return this.isCharacterVisible;
    }

    /// <summary>
    /// Creates a dialog of the given type. Added to the interactive menu objects.
    /// Loads the corresponding prefab from the Resources folder
    /// </summary>
    public override Dialog CreateDialog(DialogType p_dialogType, string p_prefabPrefix = "")
    {
        // The prefab is loaded from Resources as prefix + dialog type name + "Dialog".
        string prefabName = p_dialogType.ToString() + "Dialog";

        GameObject dialogPrefab = Resources.Load(p_prefabPrefix + prefabName) as GameObject;

        Debug.Log("Loaded dialog: " + dialogPrefab.name);

        GameObject dialogObj = NGUITools.AddChild(interactiveMenusRoot.gameObject, dialogPrefab);

        // The dialog is parented under the interactive root and left inactive until ShowDialog
        // activates it.
        dialogObj.SetActive(true);

        if (dialogObj == null)
        {
            Debug.LogError("Prefab for requested dialog type not found!");
        }
        else
        {
            // Set dialog object inactive
            dialogObj.SetActive(false);
        }

        return dialogObj.GetComponent<Dialog>();
    }

    //NGUI style
    public override void ShowDialog(Dialog p_dialog)
    {
        if (this.currentDialog != null)
        {
            this.dialogQueue.Enqueue(p_dialog.gameObject);
            Debug.Log("Added dialog to queue, count: " + this.dialogQueue.Count);
        }
        else
        {
            //store current 3d character visibility for this menu and then hide
            this.SetTemporary3DCharacterVisibility(false);

            this.currentDialog = p_dialog.gameObject;
            p_dialog.Activate();
        }
    }

    /// <summary>
    /// Destroys the current dialog and activates the next queued one; the character returns only
    /// once the queue is empty.
    /// </summary>
    public override void CloseDialog()
    {
        Destroy(this.currentDialog);
        this.currentDialog = null;

        if (this.dialogQueue.Count > 0)
        {
            this.currentDialog = this.dialogQueue.Dequeue() as GameObject;

            this.currentDialog.GetComponent<Dialog>().Activate();
            Debug.Log("Removed dialog from queue, count: " + this.dialogQueue.Count);
        }
        else
        {
            //reinstate whatever the state of the 3d character visibility was
            this.SetTemporary3DCharacterVisibility(true);
        }
    }

    /// <summary>
    /// Both callbacks are one-shot: each is cleared after it runs, and a closed gate clears the pass
    /// callback too, so only one of them fires per gate.
    /// </summary>
    public override void ShowParentalGate(System.Action p_onGatePassedAction, System.Action p_onGateClosedAction)
    {
        parentalGateClosedAction = p_onGateClosedAction;
        parentalGatePassedAction = p_onGatePassedAction;
        IsParentalGateActive = true;
        this.StartCoroutine(ShowParentalGateRoutine());
    }

    // Shows the 2D parental gate dialog, which overlays the active menu.
    public IEnumerator ShowParentalGateRoutine()
    {
        // common reset
        this.isParentResult = false;

        // hide 3d char as long as the gate is visible
        this.SetTemporary3DCharacterVisibility(false);

        // always uses the 2d dialog
        IEnumerator routine = ShowParentalGateBriverio();

        while (routine.MoveNext())
        {
            yield return routine.Current;
        }

        // reinstate the 3d char visibility state
        this.SetTemporary3DCharacterVisibility(true);
    }

    private System.Action parentalGatePassedAction;
    private System.Action parentalGateClosedAction;

    private void ParentalGatePassed()
    {
        this.isParentResult = true;
        IsParentalGateActive = false;

        if (parentalGatePassedAction != null)
        {
            parentalGatePassedAction();
            parentalGatePassedAction = null;
        }
    }

    private void ParentalGateClosed()
    {
        this.isParentResult = false;
        IsParentalGateActive = false;
        parentalGatePassedAction = null;

        if (parentalGateClosedAction != null)
        {
            parentalGateClosedAction();
            parentalGateClosedAction = null;
        }
    }

    // Shows the 2D parental gate dialog and waits until it is closed.
    private IEnumerator ShowParentalGateBriverio()
    {
        this.pausedWhileUnlockingParents = false;

        var dialog = this.CreateDialog(DialogType.ParentalGate) as ParentalGateDialog;

        dialog.CloseButtonClickedAction = ParentalGateClosed;

        dialog.ParentalGatePassedAction = ParentalGatePassed;

        this.ShowDialog(dialog);

        // If other dialogs are queued ahead, the gate waits in the queue and so does this loop; a
        // closed gate leaves currentDialog empty.
        while ((currentDialog != null && currentDialog == dialog.gameObject) || dialogQueue.Contains(dialog.gameObject))
        {
            if (pausedWhileUnlockingParents)
            {
                // Reached in the case where the app has been paused whilst the 2D menu gate is being displayed
                pausedWhileUnlockingParents = false;
                this.SetTemporary3DCharacterVisibility(true);
                break;
            }

            yield return null;
        }

        yield break;
    }
}
