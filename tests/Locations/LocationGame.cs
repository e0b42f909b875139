using Host;
using UnityEngine;

namespace Tests.Locations
{
    /// <summary>
    /// The player's ways between the locations: a click on a door, then on the location button.
    /// </summary>
    public abstract class LocationGame : Game
    {
        /// <summary>
        /// A click on an object in the world: press and release over it.
        /// </summary>
        protected static void ClickObject(string name)
        {
            var go = GameObject.Find(name);
            UnityHost.MouseDown(go);
            UnityHost.MouseUp(go);
        }

        /// <summary>
        /// From HomeScene through the Yard's door; waits until the loading screen is gone.
        /// </summary>
        protected static void GoToYard()
        {
            Program.Run(0.5f);
            ClickObject("YardDoor");
            Program.Click("LocationRightButton");
            Program.RunUntil(() => Program.SceneName == Layouts.YardScene, 5f);
            Program.Run(1f);
        }

        /// <summary>
        /// A press at x, y (screen pixels), dragged by dx, dy over seconds, then released.
        /// </summary>
        protected static void Swipe(float x, float y, float dx, float dy, float seconds)
        {
            UnityHost.MousePosition = new Vector3(x, y);
            UnityHost.SetMouseButton(0, true);
            UnityHost.Step(Program.FrameTime);
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Program.FrameTime));
            for (int i = 1; i <= frames; i++)
            {
                UnityHost.MousePosition = new Vector3(x + dx * i / frames, y + dy * i / frames);
                UnityHost.Step(Program.FrameTime);
            }
            UnityHost.SetMouseButton(0, false);
            UnityHost.Step(Program.FrameTime);
        }
    }
}
