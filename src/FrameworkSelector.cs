using UnityEngine;
using System.Reflection;

public static class FrameworkSelector
{
    /// <summary>
    /// Initialises the framework.
    /// </summary>
    /// <param name="frameworkType">Framework type.</param>
    /// <param name="isGame">Whether game specific objects should be added.</param>
    public static void InitFramework(FrameworkType frameworkType, bool isGame)
    {
        // Plugins are initialised before any manager is created, so managers can use them in
        // Initialise.
        Debug.Log("InitFramework! "+frameworkType+", "+isGame);
        PluginInitializer.InitPlugins();
        // Each framework type builds its own set of managers, and the order within a branch is the
        // order of their Initialise calls.
        if (frameworkType == FrameworkType.FrameworkKnowledge)
        {
            Framework.Localizer = AddToScene("Localizer", true, true, false, null, null) as ILocalizer;
            Framework.SoundManager = AddToScene("SoundManager", true, true, false, null, null) as ISoundManager;
            // The KN menu manager reinitialises on every load with argument true.
            Framework.MenuManager = AddToScene("KN_MenuManager", true, true, true, new object[] { true },"IMenuManager") as IMenuManager;
            Framework.GameManager = AddToScene("KN_GameManager", false, true, true, null,"IGameManager") as IGameManager; // make it not persistent, is attached to Objects in levels
            Framework.IAPManager = AddToScene("IAPManager", false, true, false, null, null) as IIAPManager; // make it not persistent, each level needs to register its own products
            AddToScene("NotificationScheduler", false, true, false, null,"MonoBehaviour");

            // The theme and save managers are created after the menu and game managers in this
            // branch; a manager that reads them in Initialise would see the values from the
            // previous run or null.
            Framework.ThemeManager = AddToScene("KN_ThemeManager", true, true, false, null, "IThemeManager") as IThemeManager;
            Framework.SaveDataManager = AddToScene("KN_SaveDataManager", true, true, false, null, "ISaveDataManager") as ISaveDataManager;
			
            if(isGame)
            {
                AddToScene("KN_ParticleRecycler", false, false, false, null, "MonoBehaviour");
                AddToScene("KN_AnimalDatabase", false, true, false, null, "MonoBehaviour");
            }

        }
        else if (frameworkType == FrameworkType.FrameworkBMR2)
        {
            Framework.Localizer = AddToScene("Localizer", true, true, false, null, null) as ILocalizer;
            // Created per scene so that its data starts fresh for each game.
            Framework.RuntimeDataStorage = AddToScene("RuntimeDataStorage", false, true, false, null, null) as IRuntimeDataStorage; // make it not persistent, needs to reinitialise per game
            Framework.SoundManager = AddToScene("SoundManager", true, true, false, null, null) as ISoundManager;
            Framework.MenuManager = AddToScene("MenuManager", false, true, true, new object[] { true }, null) as IMenuManager;
            Framework.GameManager = AddToScene("BMR2_GameManager", false, true, true, null, "IGameManager") as IGameManager; // make it not persistent, is attached to Objects in levels
            Framework.IAPManager = AddToScene("IAPManager", false, true, false, null, null) as IIAPManager; // make it not persistent, each level needs to register its own products
            AddToScene("NotificationScheduler", false, true, false, null,"MonoBehaviour");
			
            Framework.ThemeManager = AddToScene("BMR2_ThemeManager", false, true, true, null, "IThemeManager") as IThemeManager;
            Framework.SaveDataManager = AddToScene("BMR2_SaveDataManager", true, true, false, null, "ISaveDataManager") as ISaveDataManager;
        }
        else if (frameworkType == FrameworkType.FrameworkABC)
        {
            Framework.Localizer = AddToScene("Localizer", true, true, false, null, null) as ILocalizer;
            Framework.SoundManager = AddToScene("SoundManager", true, true, false, null, null) as ISoundManager;
            Framework.MenuManager = AddToScene("MenuManager", true, true, true, new object[] { true }, null) as IMenuManager;
            Framework.GameManager = AddToScene("ABC_GameManager", false, true, true, null,"IGameManager") as IGameManager; // make it not persistent, is attached to Objects in levels
            Framework.IAPManager = AddToScene("IAPManager", false, true, false, null, null) as IIAPManager;
            AddToScene("NotificationScheduler", false, true, false, null,"MonoBehaviour");
            // In ABC the save manager is created before the theme manager, so the theme can read
            // saved data while it initialises.
            Framework.SaveDataManager = AddToScene("ABC_SaveDataManager", true, true, false, null, "ISaveDataManager") as ISaveDataManager;
            Framework.ThemeManager = AddToScene("ABC_ThemeManager", false, true, false, null, "IThemeManager") as IThemeManager;
            if (isGame)
            {
                AddToScene("ABC_LevelStatus", false, false, false, null,"ILevelStatus");
            }

        }
        else if (frameworkType == FrameworkType.FrameworkCareMe)
        {
            Framework.Localizer = AddToScene("Localizer", true, true, false, null, null) as ILocalizer;
            // CareMe uses the non-persistent base SaveDataManager, and it is created early so the
            // managers after it can read it.
            Framework.SaveDataManager = AddToScene("SaveDataManager", false, true, false, null, null) as ISaveDataManager;
            Framework.SoundManager = AddToScene("SoundManager", true, true, false, null, null) as ISoundManager;
            // The CareMe menu manager is initialised with false, unlike the other frameworks.
            Framework.MenuManager = AddToScene("CM_MenuManager", false, true, true, new object[] { false },"IMenuManager") as IMenuManager;

            Framework.GameManager = AddToScene("CM_GameManager", false, true, true, null,"IGameManager") as IGameManager; // make it not persistent, is attached to Objects in levels
            Framework.IAPManager = AddToScene("IAPManager", false, true, false, null, null) as IIAPManager; // make it not persistent, each level needs to register its own products
            Framework.NotificationManager = AddToScene("NotificationManager", false, true, false, null, null) as INotificationManager;
            Framework.ThemeManager = AddToScene("CM_ThemeManager", true, true, false, null, "IThemeManager") as IThemeManager;
           
            AddToScene("CM_CategoryManager", false, false, false, null,"MonoBehaviour");
            AddToScene("CM_ItemManager", false, false, false, null,"MonoBehaviour");
            AddToScene("CM_Simulation", true, true, false, null,"MonoBehaviour");
			AddToScene("CM_RoomBackroundChanger", false, false, false, null,"MonoBehaviour");
        }
        else 
        {
            Framework.Localizer = AddToScene("Localizer", true, true, false, null, null) as ILocalizer;
            Framework.SoundManager = AddToScene("SoundManager", true, true, false, null, null) as ISoundManager;
            Framework.MenuManager = AddToScene("MenuManager", false, true, true, null, null) as IMenuManager;
            Framework.GameManager = AddToScene("GameManager", false, true, true, null, null) as IGameManager; // make it not persistent, is attached to Objects in levels
            Framework.IAPManager = AddToScene("IAPManager", false, true, false, null, null) as IIAPManager;
            AddToScene("NotificationScheduler", false, true, false, null, "MonoBehaviour");

        }
    }

    /// <summary>
    /// Pre-initialises the framework.
    /// </summary>
    /// <param name="frameworkType">Framework type.</param>
    public static void PreInitFramework(FrameworkType frameworkType)
    {
        // Only BMR2 needs the localizer created ahead of full initialisation; for other types this
        // does nothing.
        if (frameworkType == FrameworkType.FrameworkBMR2)
        {
            Framework.Localizer = AddToScene("Localizer", true, true, false, null, null) as ILocalizer;
        }

    }

    /// <summary>
    /// Adds to scene. 
    /// </summary>
    /// <returns>The added component.</returns>
    /// <param name="p_Name">Name of object to add. This would normally be the name of the Monobehaviour as this is used to load the game object from Resources. This can be the name used if p_Prefab is true.</param>
    /// <param name="p_UsePrefab">If set to <c>true</c> the object will be loaded from Resources using p_Name.</param>
    /// <param name="p_Persistent">If set to <c>true</c>p_Persistent the existing object will not be destroyed when the level is loaded.</param>
    /// <param name="p_ReinitOnReload">If set to <c>true</c> the objects Initialise method will be called again even though the object is already loaded. This is only applicable to persistant objects.</param>
    /// <param name="p_Params">p_Params The params. Paramaters to pass to Object intialisation.</param>
    /// <param name="p_Interface">P_Interface Type of interface that this object implements.</param>
    private static System.Object AddToScene(string p_Name, bool p_UsePrefab, bool p_Persistent, bool p_ReinitOnReload, object[] p_Params = null, string p_Interface = null)
    {
        // Types are looked up by simple name in the main assembly first, then in firstpass.
        System.Type t = Types.GetType(p_Name, "Assembly-CSharp") ?? Types.GetType(p_Name, "Assembly-CSharp-firstpass");
        // By default the interface name is "I" plus the type name, e.g. "ILocalizer" for
        // "Localizer". "MonoBehaviour" resolves through the UnityEngine fallback.
        string interfaceName = p_Interface ?? "I" + p_Name;
        System.Type interfaceType = Types.GetType(interfaceName, "Assembly-CSharp") ?? Types.GetType(interfaceName, "Assembly-CSharp-firstpass") ?? System.Type.GetType("UnityEngine." + interfaceName + ", UnityEngine");

        Component comp = null;
        
        if (t == null)
        {
            Debug.LogError("Failed to load type: " + p_Name);
        }
        else if (interfaceType == null)
        {
            Debug.LogError("Failed to find interface type: " + interfaceName);
        }

        // A base class is accepted up to two levels above the type.
        if (interfaceType.IsInterface && t.GetInterface(interfaceName) == null)
        {
            Debug.LogError("Cannot cast object to interface: " + p_Name + ", " + interfaceName + ", " + t);
        }
        else if (!interfaceType.IsInterface && t.BaseType != interfaceType && t.BaseType.BaseType != interfaceType)
        {
            Debug.LogError("Cannot cast object to baseclass: " + p_Name + ", " + interfaceName + ", " + t);
        }


        // The scene object is matched by name, so an object that already carries this name is
        // reused and no new one is created.
        if (GameObject.Find(p_Name) == null)
        {
            GameObject o = null;
            if (!p_UsePrefab)
            {
                o = new GameObject(p_Name);

                comp = o.AddComponent(t);
            }
            else
            {
                // The prefab path is the same as p_Name, so prefabs must sit at the root of
                // Resources under the type's name.
                UnityEngine.Object prefab = Resources.Load(p_Name);
                if (prefab == null)
                {
                   Debug.LogWarning("Framework: creating fresh instance of '" + p_Name + "', because cannot find prefab.");

                    o = new GameObject(p_Name);

                    comp = o.AddComponent(t);

                }
                else
                {
                    // The name is reset so that the "(Clone)" suffix does not stop GameObject.Find
                    // matching on the next call.
                    o = GameObject.Instantiate(prefab) as GameObject;
                    o.name = p_Name;
                    comp = o.GetComponent(t);
                }
            }
            if (comp == null)
            {
                Debug.LogError("Failed to add monobehaviour: " + p_Name, o);
            }
            if (t.GetMethod("Initialise") == null)
            {
                Debug.LogError("Failed to find 'Initialise' method for: " + p_Name, o);
            }
            if (p_UsePrefab && comp.GetType() != t)
            {
                Debug.LogError("Prefab type mismatch: " + comp.GetType() + ", " + t, o);
            }

            // set the static Instance field to the new object

            for (System.Type tt = t; tt != typeof(MonoBehaviour); tt = tt.BaseType)
            {
                if (tt.GetField("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.NonPublic) != null)
                {
                    tt.InvokeMember("Instance", BindingFlags.SetField | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static, null, null, new object[] { comp });
                }
            }

            // Instance is assigned before Initialise, so Initialise can use the singleton.
            // Initialise must be public, and p_Params must match its parameters.
            t.InvokeMember("Initialise", BindingFlags.Public | BindingFlags.Instance | BindingFlags.InvokeMethod, null, comp, p_Params ?? new object[0]);

            if (p_Persistent)
            {
                // DontDestroyOnLoad runs after Initialise, and only for newly created objects.
                UnityEngine.Object.DontDestroyOnLoad(o);
            }
        }
        else
        {
            GameObject o = GameObject.Find(p_Name);

            comp = o.GetComponent(t);
            if (p_ReinitOnReload)
            {
                // On reload Initialise is only called again when requested, and Instance fields
                // are not reset.
                t.InvokeMember("Initialise", BindingFlags.InvokeMethod, null, comp, p_Params ?? new object[0]);
            }

            // probably an unintended circumstance
            if (!p_Persistent)
            {
                // A non-persistent object found here survived a scene load or was placed in the
                // scene by hand.
                Debug.Log("FrameworkSelector: object '" + p_Name + "' is still present?!", GameObject.Find(p_Name));
            }
        }

        return comp;
    }
}
