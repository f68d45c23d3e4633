// Stand-in for Beckhoff's TwinCAT.Ads.TcpRouter package (the user-mode AMS router) and TwinCAT.Ads.Configuration.Route:
// it keeps its routes in memory and is "running" between StartAsync and Stop; it opens no socket. AdsClient (the
// simulated PLC in this stand-in) answers only for a net id that a running router has a route to.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TwinCAT.Ads.Configuration;

namespace TwinCAT.Ads.Configuration
{
    public class Route
    {
        public Route(string u_strName, AmsNetId u_netId, string u_strHostNameOrAddress)
        {
            Name = u_strName;
            NetId = u_netId;
            HostName = u_strHostNameOrAddress;
        }

        public string Name { get; }
        public AmsNetId NetId { get; }
        public string HostName { get; }
    }
}

namespace TwinCAT.Ads.TcpRouter
{
    public enum RouterStatus { Stopped, Starting, Started, Stopping }

    public class RouterStatusChangedEventArgs : EventArgs
    {
        public RouterStatusChangedEventArgs(RouterStatus u_status) { RouterStatus = u_status; }
        public RouterStatus RouterStatus { get; }
    }

    public class AmsTcpIpRouter
    {
        private static readonly List<AmsTcpIpRouter> s_running = new List<AmsTcpIpRouter>();

        private readonly List<Route> m_routes = new List<Route>();
        private TaskCompletionSource<bool> m_tcsStopped;

        public AmsTcpIpRouter(AmsNetId u_localNetId) { LocalNetId = u_localNetId; }

        public AmsNetId LocalNetId { get; }
        public bool IsRunning { get; private set; }
        public event EventHandler<RouterStatusChangedEventArgs> RouterStatusChanged;

        public void AddRoute(Route u_route) { lock (s_running) m_routes.Add(u_route); }

        /// <summary>Starts the router; the task ends when the router is stopped (Stop or the token).</summary>
        public async Task StartAsync(CancellationToken u_token)
        {
            m_tcsStopped = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            SetStatus(RouterStatus.Starting);
            lock (s_running) s_running.Add(this);
            IsRunning = true;
            SetStatus(RouterStatus.Started);
            using (u_token.Register(Stop))
                await m_tcsStopped.Task.ConfigureAwait(false);
        }

        public void Stop()
        {
            if (!IsRunning)
                return;
            SetStatus(RouterStatus.Stopping);
            lock (s_running) s_running.Remove(this);
            IsRunning = false;
            SetStatus(RouterStatus.Stopped);
            m_tcsStopped.TrySetResult(true);
        }

        internal static bool HasRoute(AmsNetId u_netId)
        {
            lock (s_running)
                return s_running.Any(r => r.m_routes.Any(route => route.NetId.Equals(u_netId)));
        }

        private void SetStatus(RouterStatus u_status) => RouterStatusChanged?.Invoke(this, new RouterStatusChangedEventArgs(u_status));
    }
}
