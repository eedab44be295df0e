/*
 * Checks the status drone's session life cycle through messages alone: start, progress and end,
 * cancel, and time-out. Start opens a progress session whose unique id and session id are the same
 * string. Alert waits on the alerts service for an alert with the given session, return code and,
 * if asked, percentage.
 */
using System.Threading;
using Almeto.Drones.Common.Messages;
using Almeto.Drones.Status;
using Almeto.Framework.Public;
using Xunit;

namespace Almeto.Tests
{
    public class StatusDroneTests : HostTest
    {
        private Collector alerts_;

        public StatusDroneTests()
        {
            Load("SERVICE_STATUS", typeof(StatusDrone));
            alerts_ = Listen("SERVICE_STATUS_ALERTS");
        }

        /// <summary>
        /// Using the session name for both ids lets a cancel by unique id reach the session that
        /// the alerts report by SESSION_ID.
        /// </summary>
        private void Start(string session, long timeout)
        {
            StatusStartMsg start = new StatusStartMsg();
            start.UniqueId = session;
            start.SessionId = session;
            start.FromService = "SERVICE_TEST";
            start.FromMsgId = "MSG_TEST";
            start.NoOfLevelsBelow = 0;
            start.TimeOutInMillisecond = timeout;
            start.StatusType = StatusStartMsg.StatusTypeDef.Progress;
            Host.Send("SERVICE_STATUS", start);
        }

        /// <summary>
        /// A negative percent skips the percentage check.
        /// </summary>
        private GenericMessage Alert(string session, string code, long percent = -1)
        {
            return alerts_.WaitFor(m => (string)m.Get("SESSION_ID") == session && (string)m.Get("RETURN_CODE") == code
                && (percent < 0 || (long)m.Get("PROGRESS_PERCENTAGE") == percent));
        }

        [Fact]
        public void SessionGoesFromStartThroughProgressToEnd()
        {
            Start("S1", 60000);
            // A new session reports success at 0 percent.
            Alert("S1", "ALMETO_SUCCESS", 0);
            StatusProgressMsg progress = new StatusProgressMsg();
            progress.SessionId = "S1";
            progress.UniqueId = "S1";
            progress.FromService = "SERVICE_TEST";
            progress.ProgressPercentage = 50;
            Host.Send("SERVICE_STATUS", progress);
            GenericMessage half = Alert("S1", "ALMETO_SUCCESS", 50);
            Assert.Equal("MSG_STATUS_ALERT", half.Id);
            StatusEndMsg end = new StatusEndMsg();
            end.SessionId = "S1";
            end.UniqueId = "S1";
            end.FromService = "SERVICE_TEST";
            Host.Send("SERVICE_STATUS", end);
            // Ending reports 100 percent, though the last progress sent was 50.
            Alert("S1", "ALMETO_SUCCESS", 100);
        }

        [Fact]
        public void CancelByUniqueIdEndsTheSession()
        {
            Start("S2", 60000);
            Alert("S2", "ALMETO_SUCCESS", 0);
            CancelMsg cancel = new CancelMsg();
            // The cancel names the message id the session was started from, MSG_TEST, together
            // with its unique id.
            cancel.MsgIdToCancel = "MSG_TEST";
            cancel.UniqueIdToCancel = "S2";
            Host.Send("SERVICE_STATUS", cancel);
            Alert("S2", "ALMETO_USER_CANCEL");
        }

        [Fact]
        public void NoProgressWithinTheTimeOutGivesATimeoutAlertAndEndsTheSession()
        {
            Start("S3", 300);
            Alert("S3", "ALMETO_ERROR_TIMEOUT");
            // the timed-out session is gone: the same SESSION_ID starts anew at once
            Thread.Sleep(200);
            Collector again = Listen("SERVICE_STATUS_ALERTS");
            Start("S3", 60000);
            again.WaitFor(m => (string)m.Get("SESSION_ID") == "S3" && (string)m.Get("RETURN_CODE") == "ALMETO_SUCCESS", 1000);
        }
    }
}
