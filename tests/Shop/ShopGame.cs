using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Assets.Scripts.Coins;
using Assets.Scripts.DailyGift;
using Host;
using UnityEngine;

namespace Tests.Shop
{
    /// <summary>
    /// Helpers of the coins, shop, daily bonus and mine tests: no public time server, the wait for
    /// coin flights, the way to the mine and back.
    /// </summary>
    public abstract class ShopGame : Game
    {
        /// <summary>
        /// A closed port of this machine, set as the assembly loads, before any test: every test's
        /// HomeScene (its daily bonus) asks it, never the public address.
        /// </summary>
        public const string NoTimeServer = "http://127.0.0.1:9/";

        [ModuleInitializer]
        internal static void PointAtThisMachine()
        {
            NetworkDateTime.Address = NoTimeServer;
        }

        /// <summary>
        /// Long enough for the coins out of the pool to spin their turns and fly to the counter.
        /// </summary>
        protected static void WaitForCoins()
        {
            Program.Run(3f);
        }

        protected static void GoTo(string button, string scene)
        {
            Program.Click(button);
            Program.RunUntil(() => Program.SceneName == scene, 5f);
            Program.Run(1f);
        }

        protected static int Coins
        {
            get { return MasterOfCoin.Instance.Value.CurrentValue; }
        }

        protected static bool Shown(string name)
        {
            return GameObject.Find(name) != null;
        }
    }

    /// <summary>
    /// A tiny HTTP server on 127.0.0.1 (a free port) that answers any request with a Date header
    /// of Today; NetworkDateTime asks it while it lives (a minute at most).
    /// </summary>
    public sealed class TimeServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public DateTime Today;
        public int Requests;

        public TimeServer(DateTime today)
        {
            Today = today;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            NetworkDateTime.Address = "http://127.0.0.1:" + port + "/";
            Task.Run(Serve);
            Task.Delay(TimeSpan.FromMinutes(1)).ContinueWith(task => listener.Close());
        }

        async Task Serve()
        {
            try
            {
                while (listener.IsListening)
                {
                    var context = await listener.GetContextAsync();
                    Interlocked.Increment(ref Requests);
                    context.Response.Headers["Date"] = Today.ToUniversalTime().ToString("r");
                    context.Response.Close();
                }
            }
            catch (Exception)
            {
                // Stopped.
            }
        }

        public void Dispose()
        {
            NetworkDateTime.Address = ShopGame.NoTimeServer;
            listener.Close();
        }
    }
}
