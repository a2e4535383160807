/*
 * Keeps game-wide time services on one singleton component: a once-per-real-second tick event with
 * a running count, timed or lasting changes to Time.timeScale, and settings plus a callback for
 * fetching offline time. Every static member forwards to Instance, so each one needs the singleton
 * to exist. Awake records the starting time scale as the base that timed slowdowns restore, starts
 * ticking when m_IsTick is set, and moves OfflineTime's object under this one when m_HasOffline is
 * set. The tick and slowdown coroutines are started and stopped by string name, which lets isTick
 * and slowTimeForSeconds cancel them.
 */
using BraraNex.Time; 
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace BraraNex
{
    /// <summary>
    /// 系统时间管理
    /// </summary>
    public class MTime : MSingletonComponent<MTime>
    {
        #region 参数
        [Tooltip("是否采用按秒计算")]
        [SerializeField]
        bool m_IsTick;
        [Tooltip("是否打开离线时间管理")]
        [SerializeField]
        bool m_HasOffline;

        [Tooltip("离线时间获取网址")]
        [SerializeField]
        string[] m_Host;
        [Tooltip("离线获取重试时间间隔")]
        [SerializeField]
        int m_RetryDelay;
        [Tooltip("离线获取重试次数")]
        [SerializeField]
        int m_RetryTimes;
        #endregion

        #region 时间
        /// <summary>
        /// 系统时间体系
        /// </summary>
        public static SystemTime system { get => Instance.m_System; }

        SystemTime m_System = new SystemTime();
        #endregion

        #region SlowTime
        /// <summary>
        /// With second &lt;= 0 the new scale stays and becomes the base; with a positive second it
        /// lasts that many real seconds, then the base returns. Example: base 1,
        /// SlowTimeForSeconds(0.2f, 3) runs at 0.2 for three real seconds, then goes back to 1.
        /// </summary>
        public static void SlowTimeForSeconds(float timeScale,float second = 0)
        {
            Instance.slowTimeForSeconds(timeScale, second);
        }
        #endregion 

        #region Awake
        protected override void Awake()
        {
            base.Awake();
            //获取原有系数
            m_TimeScale = UnityEngine.Time.timeScale;

            if (m_IsTick)
            {
                RunTick();
            }
            if (m_HasOffline)
            {
                OfflineTime.Instance.transform.SetParent(this.transform);
            }
        }
        #endregion

        #region OnDestroy
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Clearing listeners and stopping Tick and WaitForTimeScale keeps neither running
            // against a destroyed singleton.
            m_OnTick.RemoveAllListeners();
            m_OnGetOfflineTime.RemoveAllListeners();
            StopAllCoroutines();
        }
        #endregion

        #region Offline
        /// <summary>
        /// 离线时间回调
        /// </summary>
        [System.Serializable]
        public class GetOfflineTime : UnityEvent<long>
        {

        }

        /// <summary>
        /// 设置和获得离线时间回调
        /// </summary>
        public static GetOfflineTime onGetOfflineTime
        {
            set => Instance.m_OnGetOfflineTime = value;
            get => Instance.m_OnGetOfflineTime;
        }

        [FormerlySerializedAs("onGetOfflineTime")]
        [SerializeField]
        GetOfflineTime m_OnGetOfflineTime = new GetOfflineTime();
        /// <summary>
        /// 获取离线时间的网址
        /// </summary>
        public static string[] offlineHost { get => Instance.m_Host; }

        /// <summary>
        /// 获取离线时间获取重试时间间隔
        /// </summary>
        public static int offlineRetryDelay { get => Instance.m_RetryDelay; }

        /// <summary>
        /// 获取离线获取重试时间次数
        /// </summary>
        public static int offlineRetryTimes { get => Instance.m_RetryTimes; }

        /// <summary>
        /// 重置Host
        /// </summary>
        public void ResetHost()
        {
            m_Host = OfflineTime.m_HostUrl;
        }
        #endregion

        #region Tick
        /// <summary>
        /// Tick帧回调
        /// </summary>
        [System.Serializable]
        public class TickTime : UnityEvent<ulong>
        {

        }

        /// <summary>
        /// 设置和获得Tick帧回调
        /// </summary>
        public static TickTime onTick
        {
            set => Instance.m_OnTick = value;
            get => Instance.m_OnTick;
        }

        [FormerlySerializedAs("onTick")]
        [SerializeField]
        TickTime m_OnTick = new TickTime();

        /// <summary>
        /// 运行Tick
        /// </summary>
        public static bool isTick
        {
            set
            {
                // Only a change acts: turning on calls RunTick, which resets the count to 0, while
                // reaching the else branch means the value goes from true to false, so the
                // coroutine is stopped; m_IsTick is written last.
                if(Instance.m_IsTick == value)
                {
                    return;
                }
                if(Instance.m_IsTick == false)
                {
                    Instance.RunTick();
                }
                else
                {
                    if (value == false)
                    {
                        Instance.StopRun();
                    }
                }
                Instance.m_IsTick = value;
            }
            get => Instance.m_IsTick;
        }

        /// <summary>
        /// True while Tick runs; RunTick checks it to avoid starting a second coroutine, and Tick's
        /// loop ends once it turns false.
        /// </summary>
        bool m_IsTicking;

        /// <summary>
        /// Whole real seconds since ticking last started.
        /// </summary>
        ulong m_TickedTime;

        void RunTick()
        {
            if (m_IsTicking)
            {
                return;
            }
            m_IsTicking = true;
            m_TickedTime = 0;
            StartCoroutine("Tick");
        }

        void StopRun()
        {
            m_IsTicking = false;
            StopCoroutine("Tick");
        }

        IEnumerator Tick()
        {
            // Listeners get 0 at once, then 1, 2 and so on, one per real second;
            // WaitForSecondsRealtime ignores Time.timeScale, so slowdowns do not stretch the
            // ticks.
            while (m_IsTicking)
            {
                m_OnTick.Invoke(m_TickedTime);
                yield return new WaitForSecondsRealtime(1);
                m_TickedTime++;
            }
        }
        #endregion

        #region slow action
        /// <summary>
        /// m_IsSlowing marks a pending restore; m_SlowTimeSecond hands the duration to
        /// WaitForTimeScale, which takes no parameter because it is started by name.
        /// </summary>
        bool m_IsSlowing;
        float m_TimeScale;
        float m_SlowTimeSecond = -1;

        void slowTimeForSeconds(float timeScale, float second = 0)
        {
            // Cancels a pending restore, so an earlier timer cannot reset the scale partway
            // through this one.
            if (m_IsSlowing)
            {
                StopCoroutine("WaitForTimeScale");
            }

            UnityEngine.Time.timeScale = timeScale;

            if (second <= 0)
            {
                m_TimeScale = timeScale;
            }
            else
            {
                m_IsSlowing = true;
                m_SlowTimeSecond = second;
                StartCoroutine("WaitForTimeScale");
            }
        }

        IEnumerator WaitForTimeScale()
        {
            // Real-time wait, so a slowed or zero time scale does not delay the restore.
            yield return new WaitForSecondsRealtime(m_SlowTimeSecond);

            UnityEngine.Time.timeScale = m_TimeScale;
            m_IsSlowing = false;
        }
        #endregion
    }
}
