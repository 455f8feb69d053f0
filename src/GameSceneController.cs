/*
 * Runs the level lifecycle as a singleton: Init starts level stats, and EndGame starts the
 * end-of-level coroutine. The coroutine calls StopDrivingScene, stops the vehicle, closes the
 * garage door, plays the Yay sound and menu music, hides the in-game panel and makes the figure
 * wave. It then waits for the fireworks to finish, fades to black, unlocks a trophy, shows the
 * trophy panel, removes the vehicle and resets the camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameSceneController : MonoBehaviour
{
   private static GameSceneController instance;
   public static GameSceneController Instance
   {
      get { return instance; }
   }

   private void Awake()
   {
      instance = this;
   }

   private void OnDestroy()
   {
      if (Equals(instance))
      {
         instance = null;
      }
   }

   public void Init()
   {
      LevelStatsController.Instance.Init();
   }

   public void EndGame()
   {
      StartCoroutine(CoEndGame());
   }

   private IEnumerator CoEndGame()
   {
      FlurryController.Instance.StopDrivingScene(new Dictionary<string, string>(), true);
      
      VehicleHandlingController.Instance.StopVehicle(true);
      GarageTrackController.Instance.ForceClosed();
      SoundEffectManager.Instance.PlaySoundEffect(SoundEffectID.Yay);
      MusicController.Instance.PlayMusic(MusicController.MusicID.Menu);
      StartCoroutine(UIInGamePanelController.Instance.Hide());

      MiniFigureAnimationController.Instance.PlaySmileAndWave(false);

      // Nothing after this line runs until the fireworks coroutine has finished.
      yield return StartCoroutine(FireworksController.Instance.CoFireworks());

      UIColorOverlayController.Instance.Fade(Color.black, 0.4f);
      // The wait equals the 0.4 second fade, so the steps that follow start once the screen is
      // black.
      yield return new WaitForSeconds(0.4f);

      NewTrophyData unlockedTrophy = NewTrophyDataManager.Instance.UnlockTrophy();
      UITrophyPanelController.Instance.SetTrophyToShow(unlockedTrophy);

      UIManager.ChangePanel(UITrophyPanelController.Instance);
      VehicleController.Instance.RemoveVehicle();
      CameraController.Instance.ResetPosition();
   }
}
