/*
 * Restores the camera's saved horizontal position when the scene starts, records the scene name,
 * and then copies the camera's x into the shared scene save data every frame. Start places the
 * camera before enabling its mover and panning components, so they begin from the restored spot.
 */
using Assets.Plugins.RichUnity.Cameras;
using Assets.Plugins.RichUnity.Save;
using Assets.Plugins.RichUnity.Utils;
using Assets.Scripts.Save.Data;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Assets.Scripts.Cameras
{
    public class CameraScenePosition : MonoBehaviour
    {
        SceneData sceneData;

        public void Start()
        {
            sceneData = DataSaveManager.Instance.GetData<PPNGameData>().SceneData;

            var position = transform.position;
            var panningCamera = GetComponent<SmoothPanningCamera>();
            position.x = sceneData.CameraPositionX;
            transform.position = position;

            GetComponent<SmoothMover>().enabled = true;
            panningCamera.enabled = true;

            sceneData.SceneName = SceneManager.GetActiveScene().name;
        }

        public void Update()
        {
            sceneData.CameraPositionX = transform.position.x;
        }

        public void ZeroPosition()
        {
            // Disabled first so Update no longer writes the live x back over the zero.
            enabled = false;
            sceneData.CameraPositionX = 0;
        }
    }
}
