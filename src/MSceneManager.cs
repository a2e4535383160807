/*
 * Loads scenes one at a time, either directly or asynchronously with activation held back. The
 * async path waits for end of frame, starts the load, then passes the AsyncOperation to
 * progressCallback m_LowFPS times per second. RemoveLowFPSCoroutine stops that polling, clears the
 * callback and lets Load run again.
 */
namespace BraraNex
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// 场景管理器
    /// </summary>
    public class MSceneManager : MSingletonComponent<MSceneManager>
    {
        [Tooltip("低帧率协同的帧率")]
        [SerializeField] int m_LowFPS = 30;

        public UnityAction<AsyncOperation> progressCallback = default;
        private AsyncOperation m_Async = default;
        private string m_LoadSceneName = default;
        private LoadSceneMode m_LoadMode = default;

        private float m_LowFPSRate = 0;

        private bool m_IsLoading = false;

        public int sceneCount => SceneManager.sceneCount;
        public int sceneCountInBuildSettings => SceneManager.sceneCountInBuildSettings;

        protected override void Awake()
        {
            base.Awake();
            m_IsLoading = false;
        }

        public void Load(string sceneName, LoadSceneMode mode = LoadSceneMode.Single, bool isAsync = true)
        {
            // The flag is set on both paths and cleared only by RemoveLowFPSCoroutine, so further
            // Load calls before that are ignored.
            if (m_IsLoading)
            {
                Debug.LogWarning("正在加载场景，不能加载新的场景");
                return;
            }
            m_IsLoading = true;

            m_LoadSceneName = sceneName;
            m_LoadMode = mode;
            if (isAsync) StartCoroutine(LoadScene());
            else SceneManager.LoadScene(sceneName, mode);
        }
        private IEnumerator LoadScene()
        {
            yield return new WaitForEndOfFrame();
            m_Async = SceneManager.LoadSceneAsync(m_LoadSceneName, m_LoadMode);
            // The loaded scene stays inactive while this is false; the callback receives the
            // operation and can enable it.
            m_Async.allowSceneActivation = false;
            // With the default 30, the callback interval is about 0.033 seconds.
            m_LowFPSRate = 1f / m_LowFPS;
            StartCoroutine("LowFPSCoroutine");
        }
        private IEnumerator LowFPSCoroutine()
        {
            // m_Async is never cleared, so the loop ends only via RemoveLowFPSCoroutine or
            // StopAllCoroutines in OnDestroy.
            while (m_Async != null)
            {
                if (progressCallback != null) progressCallback(m_Async);
                yield return new WaitForSeconds(m_LowFPSRate);
            }
        }
        public void RemoveLowFPSCoroutine()
        {
            StopCoroutine("LowFPSCoroutine");
            m_IsLoading = false;
            progressCallback = null;
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            StopAllCoroutines();
        }
    }
}
