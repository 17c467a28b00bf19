/*
 * Runs the demo as a single persistent controller. It holds the main audio source, loads every
 * listed scene additively and shows them one at a time as the audio time passes each scene's
 * sceneLoadTime. Instance creates the controller from the Resources prefab on first use. Each
 * loaded scene must hold an active root object named like the scene; that object is hidden at
 * load. After all loads finish, the first scene in the list is shown. Update then swaps in the
 * next scene when its time comes and quits on Escape or at demoEndTimeStamp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class DemoController : MonoBehaviour
{
    /// <summary>
    /// Filled in Init with "name:time" entries.
    /// </summary>
    public static string[] SCENE_LOAD = new string[]{ "empty" };
    public AudioSource MAIN_AUDIOSOURCE;

    static DemoController DEMO_CONTROLLER = null;

    List<AsyncOperation> load;
    List<GameObject> scenes;

    public bool loadedFromStartScene = false;

    public float demoEndTimeStamp = 177;

    public string[] scenesToLoad;
    public float[] sceneLoadTime;

    int loadIndex = 0;

    public bool endDemoOnTimeStamp = false;

    public static DemoController Instance()
    {
        if (DEMO_CONTROLLER == null)
        {
            // Awake runs during Instantiate and sets DEMO_CONTROLLER, so the return below sees the
            // new instance.
            Instantiate(Resources.Load("DEMO_CONTROLLER"));
        }

        return DEMO_CONTROLLER;
    }

    void Awake()
    {
        Cursor.visible = false;
        DEMO_CONTROLLER = this;
        DEMO_CONTROLLER.MAIN_AUDIOSOURCE = gameObject.GetComponentInChildren<AudioSource>();
        if (loadedFromStartScene)
        {
            Init();
        }
        // Keeps the controller, and the audio playing under it, alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }

    void Init()
    {
        SCENE_LOAD = new string[scenesToLoad.Length];

        for (int i = 0; i < scenesToLoad.Length; i++)
        {
            SCENE_LOAD[i] = scenesToLoad[i] + ":" + sceneLoadTime[i];
        }

        load = new List<AsyncOperation>();
        scenes = new List<GameObject>();

        for (int i = 0; i < scenesToLoad.Length; i++)
        {
            // Each coroutine runs up to its first yield at once, so load already holds every
            // operation when the wait below starts.
            StartCoroutine(LoadYourAsyncScene(scenesToLoad[i], sceneLoadTime[i]));
        }

        StartCoroutine(WaitForAssetLoadDone(load));
    }

    void Start()
    {
        if (!loadedFromStartScene)
        {
            DemoEvents.DemoStart();
        }
    }

    void Update()
    {
        if(Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }

        // A loadIndex above zero means the first scene is shown. sceneLoadTime[0] never gates a
        // switch; later entries are compared with the audio time.
        if (loadIndex > 0 && loadIndex < sceneLoadTime.Length && sceneLoadTime[loadIndex] <= MAIN_AUDIOSOURCE.time)
        {
            ActivateNextScene();
        }

        if(endDemoOnTimeStamp && MAIN_AUDIOSOURCE.time >= demoEndTimeStamp)
        {
            Application.Quit();
        }
    }

    void ActivateNextScene()
    {
        if (scenes.Count == 0)
        {
            return;
        }

        if (loadIndex > 0)
        {
            scenes[0].SetActive(false);
            // The shown scene is dropped, so scenes[0] is always the current one.
            scenes.RemoveAt(0);
        }

        loadIndex += 1;
        scenes[0].SetActive(true);
        // Relies on the root object carrying its scene's name.
        SceneManager.SetActiveScene(SceneManager.GetSceneByName(scenes[0].name));
    }

    IEnumerator WaitForAssetLoadDone(List<AsyncOperation> aList)
    {
        bool doneLoading = false;
        while (doneLoading == false)
        {
            // iterate the list and check if each asset/level is done
            // loading; if any haven't completed, check again next frame
            doneLoading = true;
            foreach (AsyncOperation asyncOp in aList)
            {
                if (!asyncOp.isDone)
                {
                    doneLoading = false;
                }
            }
            // Checked again every frame until all operations report done.
            yield return null;
        }
        ActivateNextScene();
    }

    private IEnumerator LoadYourAsyncScene(string sceneName, float activationTime)
    {
        // The Application loads the Scene in the background as the current Scene runs.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        load.Add(asyncLoad);

        // Wait until the asynchronous scene fully loads
        while (!asyncLoad.isDone)
        {
            yield return null;
        }

        // Find only sees active objects, so the root object is found before it is hidden.
        GameObject go = GameObject.Find(sceneName);
        go.SetActive(false);
        // Added in the order the loads finish.
        scenes.Add(go);
    }

}
