using System;
using System.Collections;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace BraraNex.Time
{
    /// <summary>
    /// 离线时间: asks MTime's hosts for the network time and hands it to MTime.onGetOfflineTime.
    /// </summary>
    public class OfflineTime : MSingletonComponent<OfflineTime>
    {
        /// <summary>
        /// 默认的时间网址
        /// </summary>
        public static string[] m_HostUrl = { "https://www.baidu.com", "https://www.qq.com", "https://www.microsoft.com" };

        private static readonly HttpClient m_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private void Start()
        {
            StartCoroutine(GetOfflineTime());
        }

        /// <summary>
        /// Tries the hosts in turn, then again after offlineRetryDelay real seconds, offlineRetryTimes
        /// times at most; the time is the Date header of the first answer, in Unix seconds.
        /// </summary>
        private IEnumerator GetOfflineTime()
        {
            for (int retry = 0; ; retry++)
            {
                foreach (string host in MTime.offlineHost)
                {
                    Task<HttpResponseMessage> request = m_Client.GetAsync(host, HttpCompletionOption.ResponseHeadersRead);
                    while (!request.IsCompleted)
                    {
                        yield return null;
                    }
                    if (request.Status == TaskStatus.RanToCompletion)
                    {
                        using (HttpResponseMessage response = request.Result)
                        {
                            if (response.Headers.Date.HasValue)
                            {
                                MTime.onGetOfflineTime.Invoke(response.Headers.Date.Value.ToUnixTimeSeconds());
                                yield break;
                            }
                        }
                    }
                }
                if (retry >= MTime.offlineRetryTimes)
                {
                    break;
                }
                yield return new WaitForSecondsRealtime(MTime.offlineRetryDelay);
            }
            Debug.LogError("获取离线时间失败");
        }
    }
}
