// Stand-in for Beckhoff's TwinCAT.Ads package (AdsClient, AmsNetId, StateInfo, AdsState): instead of talking ADS to a
// real TwinCAT system it simulates the PLC's state machine: Reconfig -> Config, Reset -> Run, any other state is taken
// as written. It opens no connection. The environment variable SIM_RESET_FAILURES (a number) makes that many Reset
// requests of a connection fail silently (the PLC stays where it was), as a real CX does when its restart goes wrong.
using System;
using System.Diagnostics;
using System.Linq;

namespace TwinCAT.Ads
{
    /// <summary>The public ADS states (values as in the ADS specification).</summary>
    public enum AdsState : short
    {
        Invalid = 0, Idle = 1, Reset = 2, Init = 3, Start = 4, Run = 5, Stop = 6, SaveConfig = 7, LoadConfig = 8,
        PowerFailure = 9, PowerGood = 10, Error = 11, Shutdown = 12, Suspend = 13, Resume = 14, Config = 15,
        Reconfig = 16, Stopping = 17, Incompatible = 18, Exception = 19
    }

    /// <summary>An AMS net id: six bytes written as "a.b.c.d.e.f".</summary>
    public sealed class AmsNetId : IEquatable<AmsNetId>
    {
        private readonly byte[] m_abyId;

        public AmsNetId(string u_strNetId)
        {
            var parts = (u_strNetId ?? "").Split('.');
            if (parts.Length != 6)
                throw new FormatException($"'{u_strNetId}' is no AMS net id.");
            m_abyId = parts.Select(byte.Parse).ToArray();
        }

        public bool Equals(AmsNetId u_other) => u_other is not null && m_abyId.SequenceEqual(u_other.m_abyId);
        public override bool Equals(object u_obj) => Equals(u_obj as AmsNetId);
        public override int GetHashCode() => ToString().GetHashCode();
        public override string ToString() => string.Join(".", m_abyId);
    }

    public readonly struct StateInfo
    {
        public StateInfo(AdsState u_adsState, short u_sDeviceState)
        {
            AdsState = u_adsState;
            DeviceState = u_sDeviceState;
        }

        public AdsState AdsState { get; }
        public short DeviceState { get; }
    }

    /// <summary>ADS client whose target is the simulated PLC behind a route of a running AmsTcpIpRouter.</summary>
    public class AdsClient : IDisposable
    {
        // time a state change of the simulated PLC takes
        private static readonly TimeSpan s_tsTransition = TimeSpan.FromMilliseconds(300);

        private AmsNetId m_target;
        private AdsState m_state = AdsState.Run;
        private AdsState m_stateReached = AdsState.Run;
        private Stopwatch m_swTransition = new Stopwatch();
        private int m_iResetFailuresLeft;

        /// <summary>Timeout of an ADS call in ms.</summary>
        public int Timeout { get; set; } = 5000;

        public void Connect(AmsNetId u_netId, int u_iPort)
        {
            m_target = u_netId;
            int.TryParse(Environment.GetEnvironmentVariable("SIM_RESET_FAILURES"), out m_iResetFailuresLeft);
        }

        public void WriteControl(StateInfo u_stateInfo)
        {
            CheckReachable();
            var requested = u_stateInfo.AdsState;
            if (requested == AdsState.Reset && m_iResetFailuresLeft > 0)
            {
                m_iResetFailuresLeft--;
                return;
            }
            m_state = requested;
            m_stateReached = requested == AdsState.Reconfig ? AdsState.Config
                           : requested == AdsState.Reset ? AdsState.Run
                           : requested;
            m_swTransition.Restart();
        }

        public StateInfo ReadState()
        {
            CheckReachable();
            if (m_state != m_stateReached && m_swTransition.Elapsed >= s_tsTransition)
                m_state = m_stateReached;
            return new StateInfo(m_state, 0);
        }

        public void Dispose()
        {
            m_target = null;
        }

        private void CheckReachable()
        {
            if (m_target is null)
                throw new InvalidOperationException("AdsClient is not connected.");
            if (!TcpRouter.AmsTcpIpRouter.HasRoute(m_target))
                throw new InvalidOperationException($"No route to target {m_target} (router not running).");
        }
    }
}
