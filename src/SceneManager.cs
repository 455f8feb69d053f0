/*
 * Boot controller. Awake hides everything the main camera renders. Start loads the Data and UI
 * scenes additively when their managers are missing, then waits one frame and calls Init. Init
 * starts menu music, initialises GameSceneController and restores the camera's culling mask. While
 * Escape is held, Update saves all data and quits.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : MonoBehaviour
{
   private static SceneManager instance;
   public static SceneManager Instance
   {
      get { return instance; }
   }

   private int cullingMask;

   private void Awake()
   {
      instance = this;
      EnableCamera(false);
   }

   private void Start()
   {
      StartCoroutine(CoLoadScenes());
   }

   private void OnDestroy()
   {
      if (Equals(instance))
      {
         instance = null;
      }
   }

   private void Update()
   {
      if (Input.GetKey(KeyCode.Escape))
      {
         DataManager.Instance.SaveAll();
         Application.Quit();
      }
   }

   public void Init()
   {
      MusicController.Instance.PlayMusic(MusicController.MusicID.Menu);
	  GameSceneController.Instance.Init();
	  EnableCamera(true);
   }

   /// <summary>
   /// Hiding stores the current mask, only while the stored value is still 0, and then sets the
   /// mask to 0. Showing writes the stored mask back. For example, a camera that renders all layers
   /// gets that mask back when Init runs.
   /// </summary>
   private void EnableCamera(bool enable)
   {
      int value = 0;

      if (enable)
      {
         value = cullingMask;
      }
      else
      {
         if (cullingMask == 0)
         {
            cullingMask = Camera.main.cullingMask;
         }
      }

      Camera.main.cullingMask = value;
   }

   private IEnumerator CoLoadScenes()
   {
      if (DataManager.Instance == null)
      {
         yield return Application.LoadLevelAdditiveAsync("Data");
      }

      if (UIManager.Instance == null)
      {
         yield return Application.LoadLevelAdditiveAsync("UI");
      }

      // Waits one extra frame before Init, which then reads several singletons.
      yield return null;

      Init();
   }
}
