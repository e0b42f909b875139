/*
 * Turns fast, mostly horizontal mouse or touch swipes into steps along a fixed list of camera
 * positions. Update times each press-to-release gesture and measures its horizontal speed and
 * vertical drift. On a qualifying swipe it moves the index one step, and MoveToCurrentPosition
 * hands the chosen point to the SmoothMover. Start first snaps the index to the entry nearest the
 * camera's x.
 */
using Assets.Plugins.RichUnity.Utils;
using UnityEngine;

namespace Assets.Scripts.Cameras
{
    [RequireComponent(typeof (SmoothMover))]
    public class SwipeCamera : MonoBehaviour
    {
        public float HorizontalSpeed;
        public float VerticalLimitPercent;
        /// <summary>
        /// Stops the camera can glide to, in order; stepping changes CurrentPositionIndex by one
        /// and never wraps.
        /// </summary>
        public Vector3[] Positions;
        public int CurrentPositionIndex;

        SmoothMover smoothMover;

        float swipeTime;
        bool started;

        Vector3 startPosition = Vector3.zero;
        Vector3 endPosition = Vector3.zero;

        public void Awake()
        {
            smoothMover = GetComponent<SmoothMover>();
        }

        /// <summary>
        /// Starts from the position nearest where the camera stands (a scene may restore it).
        /// </summary>
        public void Start()
        {
            FindCurrentPositionIndex();
        }

        public void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // Reset on every press so the timer and start point cover just this gesture.
                startPosition = Input.mousePosition;
                swipeTime = 0;
                started = true;
            }
            if (started)
            {
                swipeTime += Time.deltaTime;
            }
            if (started && Input.GetMouseButtonUp(0))
            {
                started = false;
                // A release in the same instant as the press gives no usable time, so no speed is
                // computed from it.
                if (Mathf.Abs(swipeTime) > 1e-07f)
                {
                    endPosition = Input.mousePosition;
                    if (startPosition != endPosition)
                    {
                        var distance = Mathf.Abs(endPosition.x - startPosition.x);
                        // Pixels per second, e.g. 300 px in 0.2 s gives 1500, which is then
                        // compared against HorizontalSpeed.
                        var speed = distance/swipeTime;
                        if (!float.IsInfinity(speed) && !float.IsNegativeInfinity(speed))
                        {
                            var verticalDistance = Mathf.Abs(endPosition.y - startPosition.y);
                            // The allowed vertical drift scales with screen height, e.g. 1080 *
                            // 0.1 = 108 px.
                            var verticalLimit = Screen.height*VerticalLimitPercent;
                            if (speed >= HorizontalSpeed && verticalDistance <= verticalLimit) //if we make an uneasy fast x-axis swipe.
                            {
                                // A rightward drag steps to the lower index and a leftward drag
                                // steps to the higher one.
                                if (startPosition.x < endPosition.x)
                                {
                                    MoveLeft();
                                }
                                else
                                {
                                    MoveRight();
                                }
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Compares only x. When two distances are equal the lower index wins because the test is
        /// strict, and an empty list leaves the index at 0.
        /// </summary>
        public void FindCurrentPositionIndex()
        {
            var cameraPosition = transform.position.x;
            var distances = new float[Positions.Length];
            for (int i = 0; i < Positions.Length; i++)
            {
                var position = Positions[i];
                distances[i] = Mathf.Abs(position.x - cameraPosition);
            }
            int closestIndex = 0;
            var minDistance = float.MaxValue;
            for (int i = 0; i < distances.Length; i++)
            {
                var distance = distances[i];
                if (distance < minDistance)
                {
                    minDistance = distance;
                    closestIndex = i;
                }
            }
            CurrentPositionIndex = closestIndex;
        }

        public void MoveToCurrentPosition()
        {
            smoothMover.TargetPosition = Positions[CurrentPositionIndex];
            smoothMover.BeginMoving(true);
        }

        public void MoveLeft()
        {
            // Does nothing at the first entry, so the index stays in range.
            if (CurrentPositionIndex > 0)
            {
                CurrentPositionIndex--;
                MoveToCurrentPosition();
            }
        }

        public void MoveRight()
        {
            // Does nothing at the last entry, so the index stays in range.
            if (CurrentPositionIndex < Positions.Length - 1)
            {
                CurrentPositionIndex++;
                MoveToCurrentPosition();
            }
        }
    }
}
