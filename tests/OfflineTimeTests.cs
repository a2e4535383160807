/*
 * Tests MTime's offline-time lookup against local HTTP endpoints: a closed port, which refuses
 * connections, and a small TCP server that answers with a Date header. Activate makes an MTime
 * with offline lookup on, the given hosts, 2 retries and a 1 s retry delay, then records every
 * time passed to onGetOfflineTime. StepUntil steps frames with real delays between them, since the
 * requests complete on other threads. One test needs a time close to now from the second host
 * after the first fails, and only one such time; the other needs an error, and no time, once every
 * host has failed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using BraraNex.Time;
using UnityEngine;
using Xunit;

namespace BraraNex.Tests
{
    public class OfflineTimeTests : Scene
    {
        readonly List<long> m_Times = new List<long>();

        /// <summary>
        /// Binding to port 0 lets the system pick a free port; once the listener stops, that port
        /// has nothing listening and connections to it are refused.
        /// </summary>
        static string ClosedPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port + "/";
        }

        /// <summary>
        /// A server on 127.0.0.1 that answers each request with a Date header, then closes.
        /// </summary>
        static TcpListener StartServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // The accept loop runs on a pool task and serves clients one at a time until the
            // listener is stopped.
            Task.Run(async () =>
            {
                while (true)
                {
                    using TcpClient client = await listener.AcceptTcpClientAsync();
                    NetworkStream stream = client.GetStream();
                    var request = new StringBuilder();
                    var buffer = new byte[1024];
                    // Reading stops at the blank line that ends the request headers, or when the
                    // client closes.
                    while (!request.ToString().Contains("\r\n\r\n"))
                    {
                        int read = await stream.ReadAsync(buffer);
                        if (read == 0)
                        {
                            break;
                        }
                        request.Append(Encoding.ASCII.GetString(buffer, 0, read));
                    }
                    // The Date is UTC in the "R" format; a zero Content-Length and Connection:
                    // close mean the client waits for no body, and the using disposes the client
                    // after the write.
                    string response = "HTTP/1.1 200 OK\r\nDate: " + DateTime.UtcNow.ToString("R") + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n";
                    await stream.WriteAsync(Encoding.ASCII.GetBytes(response));
                }
            });
            return listener;
        }

        void Activate(params string[] hosts)
        {
            GameObject go = Create("Time");
            MTime time = go.AddComponent<MTime>();
            Host.SetField(time, "m_HasOffline", true);
            Host.SetField(time, "m_Host", hosts);
            Host.SetField(time, "m_RetryTimes", 2);
            Host.SetField(time, "m_RetryDelay", 1);
            go.SetActive(true);
            // The listener is added after activation, so the test depends on no time being
            // reported during SetActive itself.
            MTime.onGetOfflineTime.AddListener(m_Times.Add);
        }

        /// <summary>
        /// Steps frames at about their own pace until done, 10 s of wall time at most; awaiting
        /// between frames leaves the thread pool free for the requests.
        /// </summary>
        static async Task StepUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // The loop also ends after 10 s of wall time, so callers must still assert that their
            // condition was met.
            while (!done() && watch.Elapsed.TotalSeconds < 10)
            {
                Host.Step();
                await Task.Delay(16);
            }
        }

        [Fact]
        public async Task GetsTheTimeFromTheNextHostWhenOneFails()
        {
            TcpListener server = StartServer();
            try
            {
                Activate(ClosedPort(), "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port + "/");
                await StepUntil(() => m_Times.Count > 0);
                // The Date header holds whole seconds, so the reported time may trail this now;
                // the range allows 5 s before and 1 s after.
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                // Past a retry delay: no more tries once the time came.
                float end = UnityEngine.Time.realtimeSinceStartup + 2;
                await StepUntil(() => UnityEngine.Time.realtimeSinceStartup > end);
                Assert.InRange(Assert.Single(m_Times), now - 5, now + 1);

                MTime.Instance.ResetHost();
                // After ResetHost, offlineHost must be the same object as OfflineTime.m_HostUrl,
                // not merely an equal one.
                Assert.Same(OfflineTime.m_HostUrl, MTime.offlineHost);
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public async Task LogsAnErrorAfterTheTriesWhenEveryHostFails()
        {
            // Both hosts refuse at once, so the time taken comes only from the retry settings made
            // in Activate.
            Activate(ClosedPort(), ClosedPort());
            await StepUntil(() => Host.logs.Exists(log => log.type == LogType.Error));

            Assert.Empty(m_Times);
            // Two retries one real second apart come first, and no more.
            Assert.InRange(UnityEngine.Time.realtimeSinceStartup, 2, 3);
        }
    }
}
