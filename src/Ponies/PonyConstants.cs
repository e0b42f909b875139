/*
 * Tuning values for pets: stat caps, timer names paired with periods in seconds, need weights,
 * animation speeds and chances. The two random properties roll a new value on every read, so a
 * caller wanting one outcome must read once and keep it.
 */
using UnityEngine;

namespace Ponies
{
    public class PonyConstants
    {

        public const int MaxProperty = 10;
        public const int MaxCondition = 100;

        /// <summary>
        /// 5 is an integer but 7f is a float, so the division is done in floating point and gives
        /// about 0.714; 5/7 would be 0.
        /// </summary>
        public static readonly float OutsideFurniturePonyScale = 5/7f;

        public static bool CoinDropRandom
        {
            get
            {
                // Random.value lies in 0 to 1, so this is true on about a quarter of reads.
                return Random.value <= .25f;
            }
        }

        public const string AgeUpdateTimerName = "AgeUpdate";
        /// <summary>
        /// PonyData.Init uses this as the grow timer whenever the saved time is zero or below.
        /// </summary>
        public const float GrowingUpPeriod = 1500f;

        public const float PhraseLifetime = 3f;



        public const string NotificationsOfNeedsTimerName = "NotificationsOfNeeds";
        /// <summary>
        /// Minimum and maximum of the interval between need notifications.
        /// </summary>
        public const float NotificationsOfNeedsPeriodMin = 10f;
        public const float NotificationsOfNeedsPeriodMax = 40f;

        public const string HealthReduceTimerName = "HealthReduce";
        /// <summary>
        /// In seconds, as the other periods: 7200 s over 10 steps is 720 s per step.
        /// </summary>
        public const float HealthReducePeriod = 720f;//2 hours period to 0 = 7200 => 7200/MaxProperty=720s => 720/60=12min

        public const string RestReduceTimerName = "RestReduce";
        public const float RestReducePeriod = 108f;

        public const string ToiletReduceTimerName = "ToiletReduce";
        public const float ToiletReducePeriod = 120f;

        public const string SatietyReduceTimerName = "SatietyReduce";
        public const float SatietyReducePeriod = 108f;

        public const string IncreaseRestWhileSleepTimer = "IncreaseRestWhileSleep";
        public const float IncreaseRestWhileSleepPeriod = 120f;

        public const string HygieneReduceTimerName = "HygieneReduce";
        public const float HygieneReducePeriod = 186f;

        public const string FunReduceTimerName = "FunReduce";
        public const float FunReducePeriod = 72;

        public const string PoopOnFloorDelayTimerName = "PoopOnFloorDelay";
        public const float PoopOnFloorDelay = 180;

        public const string RestIncreaseTimerName = "RestIncrease";
        public const float RestIncreasePeriod = 7f;


        /// <summary>
        /// The five need weights sum to 1.0: 0.3 + 0.1 + 0.35 + 0.1 + 0.15.
        /// </summary>
        public const float RestWeight = 0.3f;
        public const float ToiletWeight = 0.1f;
        public const float SatietyWeight = 0.35f;
        public const float HygieneWeight = 0.1f;
        public const float FunWeight = 0.15f;


        //facial expression
        public const string EyesMovingTimerName = "EyesMoving";
        public const string BlinkingTimerName = "EyesBlinking";
        public const string TearSpawnTimerName = "SpawnTear";
        public const string ChangeCrySoundTimerName = "ChangeCrySound";
        public const string MouthChangeTimerName = "ChangeMouth";
        public const string CheekChangeTimerName = "ChangeCheek";
        public const float CheekChangeBasePeriod = 5f;

        public static bool HealthIncreaseRandom
        {
            get
            {
                // The chance is borrowed from SatietyWeight, so it is 0.35, and changing that
                // weight changes this chance too.
                return Random.value <= SatietyWeight;
            }
        }


        public const string HeadMovingTimerName = "HeadMoving";
        public const string LeftHandMovingTimerName = "LeftHandMoving";
        public const string RightHandMovingTimerName = "RightHandMoving";
        public const float HandMovingBasePeriod = 2f;

        public const float BaseHandSpeed = 300f;
        public const float BaseHeadSpeed = 55f;

        public const string WingsMovingTimerName = "WingsMoving";
        public const float WingsMovingBasePeriod = 10f;

        public const string FlyingTimerName = "Flying";
        public const float FlyingBasePeriod = 40f;


        public const float PlayLayerZ = 2.67f;
    }
}
