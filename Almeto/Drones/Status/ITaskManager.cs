/*
 * Declares a disposable contract that takes progress messages and exposes read-only source, level
 * and timeout values, plus three settable progress counters.
 */
namespace Almeto.Drones.Status
{
    public interface ITaskManager : System.IDisposable
    {
        void HandleProgress(Almeto.Framework.Public.GenericMessage msg);
        string FromService { get; }
        long NoOfLevelsBellow { get; }
        long TimeOutInMillSec { get; }
        /// <summary>
        /// Unlike the three getters above, this and the next two properties can also be set by any
        /// holder of the interface.
        /// </summary>
        long ProgressEndValue { get; set; }
        long PercentageAllotedForThisTask { get; set; }
        long CurrentSublevelCount { get; set; }
    }
}
