using Assets.Scripts.Pony.ObjectActions;
using Assets.Scripts.Pony.ObjectActions.Bed;
using Assets.Scripts.Selectables;
using Ponies;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// A pony's life: the bed and the cradle in HomeScene, and the engine's
    /// animation clocks of the need icons and the tears (<see cref="ClipEndEvent"/>).
    /// </summary>
    public static partial class Layouts
    {
        /// <summary>
        /// Seconds of a need icon's show clip, and of a tear's break clip.
        /// </summary>
        public const float IconClipTime = 1f;
        public const float TearBreakTime = 0.4f;

        /// <summary>
        /// The engine's part of the icon and tear prefabs: the end of the icon's clip calls Disable
        /// (IconDisabler, beside the Animator), the end of a tear's break clip OnBreakEnd.
        /// </summary>
        static partial void RegisterLife()
        {
            UnityHost.Deferred(() =>
            {
                ClipEndEvent.Add(IconPrefab.GetComponentInChildren<IconDisabler>(true).gameObject, IconClipTime, "Disable");
                ClipEndEvent.Add(TearPrefab, TearBreakTime, "OnBreakEnd");
            });
        }

        /// <summary>
        /// A bed and a cradle on the floor: furniture (a SelectablePonyInteractor) with one
        /// BedAction, and one CradleAction.
        /// </summary>
        static partial void HomeSceneLife(GameObject canvas)
        {
            BedObject<BedAction>("Bed", -6f);
            BedObject<CradleAction>("Cradle", 6f);
        }

        /// <summary>
        /// A piece of furniture with its place to lie on (the action, on a child).
        /// </summary>
        static T BedObject<T>(string name, float x) where T : ObjectAction
        {
            var go = Obj(name, (GameObject)null, x, -3.5f, 3f);
            Renderer(go, name);
            go.AddComponent<BoxCollider2D>().size = new Vector2(3f, 1.5f);
            go.GetComponent<BoxCollider2D>().isTrigger = true;
            var action = Obj(name + "Place", go, 0, 0.4f).AddComponent<T>();
            PonyDropPlace(go, new ObjectAction[] { action });
            return action;
        }
    }

    /// <summary>
    /// What the engine's Animator does at the end of a clip, which the stand-in does not play: put
    /// beside the Animator, once that has been enabled (on an active object) for the clip's length, it delivers
    /// the clip's end event by name (UnityHost.AnimationEvent); a new play starts when the object
    /// is enabled again or the Animator is turned on again. A looped clip sends it at the end of
    /// each turn.
    /// </summary>
    public class ClipEndEvent : MonoBehaviour
    {
        public float Length = 1f;
        public string Method;
        public bool Looped;
        Animator animator;
        float playedTime;

        public static ClipEndEvent Add(GameObject go, float length, string method)
        {
            var clip = go.AddComponent<ClipEndEvent>();
            clip.Length = length;
            clip.Method = method;
            return clip;
        }

        void Awake()
        {
            animator = GetComponent<Animator>();
        }

        void OnEnable()
        {
            playedTime = 0;
        }

        void Update()
        {
            if (!animator.enabled)
            {
                playedTime = 0;
                return;
            }
            if (playedTime < 0)
            {
                return;
            }
            playedTime += Time.deltaTime;
            if (playedTime >= Length)
            {
                playedTime = Looped ? playedTime - Length : -1;
                UnityHost.AnimationEvent(gameObject, Method);
            }
        }
    }
}
